/*
 * Builds a MAUI content view from compiled XAML and sets the navigation-bar attached property on
 * it to false.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using Microsoft.Maui.Controls.Internals;
#pragma warning disable
namespace Jalvoto.Glam.Mobile.Forms.Navigation.Admin.GestionCommunes;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class GestionCommunesDetailView : ContentView
{
	public GestionCommunesDetailView()
	{
		this.InitializeComponent();
		// Sets NavigationPage.HasNavigationBar on this view after InitializeComponent has built
		// its XAML content.
		NavigationPage.SetHasNavigationBar(this, false);
	}
}
