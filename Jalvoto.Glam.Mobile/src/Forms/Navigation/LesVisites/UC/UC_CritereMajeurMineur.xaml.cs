/*
 * A MAUI ContentView whose layout comes from its paired XAML, compiled at build time.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class UC_CritereMajeurMineur : ContentView
{
    public UC_CritereMajeurMineur()
    {
        // Builds the XAML-declared content; without this call the view stays empty.
        InitializeComponent();
    }
}
