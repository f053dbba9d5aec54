/*
 * Code-behind that loads this compiled XAML view's markup, then sets the attached property to hide
 * the navigation bar.
 */
using Microsoft.Maui.Controls.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesUtilisateurs;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class LesUtilisateursDetailView : ContentView
{
	public LesUtilisateursDetailView()
	{
		InitializeComponent();
		NavigationPage.SetHasNavigationBar(this, false);		
	}
}
