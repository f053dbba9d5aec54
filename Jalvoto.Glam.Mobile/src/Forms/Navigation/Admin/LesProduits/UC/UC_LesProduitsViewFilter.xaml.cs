/*
 * A MAUI content view whose controls come entirely from its paired XAML, compiled at build time.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesProduits.UC;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class UC_LesProduitsViewFilter : ContentView
{
	public UC_LesProduitsViewFilter()
	{
		// Builds the controls declared in the XAML; without this call the view stays empty.
		this.InitializeComponent();
	}
}
