/*
 * A .NET MAUI content view whose layout comes from its XAML, compiled at build time.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
namespace Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesCodesPostaux;
[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class LesCodesPostauxView : ContentView
{
    public LesCodesPostauxView()
    {
        // Builds the XAML-declared elements, so named controls exist only after this call.
        InitializeComponent();
    }
}
