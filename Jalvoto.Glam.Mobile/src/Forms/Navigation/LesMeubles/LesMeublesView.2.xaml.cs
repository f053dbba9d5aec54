/*
 * Code-behind for a MAUI content view whose XAML layout is compiled at build time.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesMeubles;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class LesMeublesView : ContentView
{
    public LesMeublesView()
    {
        // Creates the controls declared in the XAML, so they exist only after this call.
        InitializeComponent();
    }
}
