/*
 * Code-behind that only loads this view's compiled XAML layout when constructed.
 */
namespace Jalvoto.Glam.Mobile.Forms.Controls;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class CustomModeConnection : ContentView
{
    public CustomModeConnection()
    {
        InitializeComponent();
    }
}
