/*
 * A reusable MAUI content view whose layout and controls are defined entirely in its paired XAML
 * markup.
 */
namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC;
using global::Microsoft.Maui.Controls;
using global::Microsoft.Maui.Controls.Xaml;
[global::Microsoft.Maui.Controls.Xaml.XamlCompilationAttribute(global::Microsoft.Maui.Controls.Xaml.XamlCompilationOptions.Compile)]
public partial class UC_LaVisite_ResultatVelos : global::Microsoft.Maui.Controls.ContentView
{
    public UC_LaVisite_ResultatVelos()
    {
        // Creates the XAML-declared controls; code touching them must come after this call.
        InitializeComponent();
    }
}
