/*
 * A MAUI content view whose XAML markup is compiled at build time.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesRapports;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class LesRapportsView : ContentView
{
	public LesRapportsView()
	{
		// Builds the controls declared in the paired XAML before the view is used.
		InitializeComponent();
	}
}
