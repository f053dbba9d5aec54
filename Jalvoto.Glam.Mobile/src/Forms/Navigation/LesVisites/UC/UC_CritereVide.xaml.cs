/*
 * A MAUI content view with no logic of its own; its content comes from its XAML, which is compiled
 * at build time.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class UC_CritereVide : ContentView
{
    public UC_CritereVide()
    {
        // Builds the elements declared in the XAML; without this call the view shows nothing.
        InitializeComponent();
    }
}
