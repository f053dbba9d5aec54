/*
 * A MAUI content view whose layout comes from XAML compiled at build time.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Pages;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class MotDePasseView : ContentView
{
    public MotDePasseView()
    {
        // Builds the controls declared in the paired XAML.
        InitializeComponent();
    }
}
