/*
 * A reusable content view whose layout comes from its XAML markup, compiled at build time.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC;
[global::Microsoft.Maui.Controls.Xaml.XamlCompilationAttribute(global::Microsoft.Maui.Controls.Xaml.XamlCompilationOptions.Compile)]
public partial class UC_LaVisite_GeneralitesVelo : ContentView
{
	/// <summary>
	/// InitializeComponent builds the markup's elements; without it the view would render empty.
	/// </summary>
	public UC_LaVisite_GeneralitesVelo() => InitializeComponent();
}
