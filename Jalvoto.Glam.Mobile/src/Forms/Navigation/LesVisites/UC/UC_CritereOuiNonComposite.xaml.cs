/*
 * Code-behind for a MAUI content view whose layout is defined in compiled XAML.
 */
using Microsoft.Maui.Controls.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class UC_CritereOuiNonComposite : ContentView
{
    public UC_CritereOuiNonComposite()
    {
        // Creates the XAML-declared controls; named elements stay null until this runs.
        InitializeComponent();
    }
}
