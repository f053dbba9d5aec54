/*
 * Code-behind for a MAUI content view whose constructor only builds the layout declared in its
 * XAML.
 */
using Jalvoto.Glam.Mobile.Forms.Controls;
using Microsoft.Maui.Controls.Shapes;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC;

public partial class UC_CritereOuiNonNaElementComposite : ContentView
{
    public UC_CritereOuiNonNaElementComposite()
    {
        // Builds the XAML-declared content; without this call the view shows nothing.
        InitializeComponent();
    }
}
