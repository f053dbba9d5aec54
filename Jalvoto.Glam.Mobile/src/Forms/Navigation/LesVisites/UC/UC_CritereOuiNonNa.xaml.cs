/*
 * Code-behind for a reusable XAML view whose constructor builds the layout compiled from its
 * markup.
 */
using Jalvoto.Glam.Mobile.Forms.Controls;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class UC_CritereOuiNonNa : ContentView
{
    public UC_CritereOuiNonNa()
    {
        InitializeComponent();
    }
}
