/*
 * A MAUI content view with no logic beyond loading its XAML-compiled layout.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.Facturation;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class FactureView : ContentView
{
    public FactureView()
    {
        // Builds the XAML-declared controls; without this call the view stays empty.
        InitializeComponent();
    }
}
