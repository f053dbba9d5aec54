// Stand-in for Syncfusion.Maui.Core.Hosting (package Syncfusion.Maui.Core, not served here). The
// stand-in controls are built from MAUI controls, so there are no handlers of their own to register.
using Microsoft.Maui.Hosting;

namespace Syncfusion.Maui.Core.Hosting;

public static class AppHostBuilderExtensions
{
    /// <summary>Registers the Syncfusion controls with the app builder; the stand-ins need nothing registered.</summary>
    public static MauiAppBuilder ConfigureSyncfusionCore(this MauiAppBuilder builder) => builder;
}
