/*
 * A MAUI content view whose layout is declared in XAML and compiled at build time.
 */
#pragma warning disable

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC;
[global::Microsoft.Maui.Controls.Xaml.XamlCompilationAttribute(global::Microsoft.Maui.Controls.Xaml.XamlCompilationOptions.Compile)]
public partial class UC_Generalites_Tableau_Pieces : global::Microsoft.Maui.Controls.ContentView
{
public UC_Generalites_Tableau_Pieces()
{
// Loads the XAML-declared content; without this call the view shows nothing.
InitializeComponent();
}
}
