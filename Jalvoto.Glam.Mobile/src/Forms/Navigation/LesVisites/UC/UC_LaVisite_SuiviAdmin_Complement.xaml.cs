/*
 * A MAUI content view whose layout comes entirely from its XAML, compiled at build time.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class UC_LaVisite_SuiviAdmin_Complement : ContentView
{
	public UC_LaVisite_SuiviAdmin_Complement()
	{
		// Builds the XAML-declared children; without this call the view would render empty.
		InitializeComponent();
	}
}
