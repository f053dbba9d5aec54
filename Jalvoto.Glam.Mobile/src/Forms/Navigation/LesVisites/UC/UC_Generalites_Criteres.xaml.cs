/*
 * Code-behind for a MAUI ContentView whose content comes from its compiled XAML markup.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class UC_Generalites_Criteres : ContentView
{
    public UC_Generalites_Criteres()
    {
        // Builds the XAML-declared controls; named elements are null until this runs.
        InitializeComponent();
    }
}
