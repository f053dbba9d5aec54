/*
 * Code-behind for a compiled XAML content view that only loads its markup.
 */
using Jalvoto.Glam.Mobile.Forms.Controls;
using Jalvoto.Glam.Mobile.Forms.Converters;
using Jalvoto.Glam.Mobile.Forms.Fonts;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class UC_LaVisite_MenuCHR : ContentView
{
	public UC_LaVisite_MenuCHR()
	{
		// Builds the XAML-declared children; without this call the view renders empty.
		InitializeComponent();
	}
}
