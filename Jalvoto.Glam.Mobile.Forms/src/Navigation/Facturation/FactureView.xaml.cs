/*
 * Code-behind for a Xamarin.Forms content view whose XAML layout is compiled at build time.
 */
using Xamarin.Forms.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.Facturation
{
[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class FactureView
        : Xamarin.Forms.ContentView
{
public FactureView()
        {
// Loads the XAML-defined elements, so named children exist only after this call.
InitializeComponent();
        }
}
}
