using WinRT;


using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;

using Microsoft.Maui;
using Microsoft.Maui.Hosting;
using Microsoft.Maui.Controls.Xaml;

using Jalvoto.Glam.Mobile.WinUI;

namespace Jalvoto.Glam.Mobile.WinUI;

/// <summary>
/// Provides application-specific behavior to supplement the default Application class.
/// </summary>
public partial class App : MauiWinUIApplication
{
    /// <summary>
    /// Initializes the singleton application object.  This is the first line of authored code
    /// executed, and as such is the logical equivalent of main() or WinMain().
    /// </summary>
    public App()
    {
        // Loads this class's XAML before MAUI builds the app.
        this.InitializeComponent();
    }

    /// <summary>
    /// All MAUI setup, such as services and handlers, comes from the shared MauiProgram.
    /// </summary>
    protected override MauiApp CreateMauiApp() => MauiProgram.CreateMauiApp();

}
