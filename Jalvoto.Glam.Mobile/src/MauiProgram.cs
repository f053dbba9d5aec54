using Jalvoto.Glam.Mobile.Code;
using Jalvoto.Glam.Mobile.Core.Services.Implementations;
using Jalvoto.Glam.Mobile.Core.Services.Interfaces;
using Jalvoto.Glam.Mobile.Core.ViewModels;
using Jalvoto.Glam.Mobile.Forms.Fonts;
using Microsoft.Extensions.Logging;
using Microsoft.Maui.Storage;
using MvvmCross;
using Sentry;
using Serilog;
using Serilog.Events;
using Syncfusion.Maui.Core.Hosting;

namespace Jalvoto.Glam.Mobile;

/// <summary>
/// Entry point of the MAUI app: each platform head (WinUI/App.xaml.cs) builds the app here.
/// </summary>
public static class MauiProgram
{
    /// <summary>
    /// No DSN is configured, so Sentry stays disabled and sends nothing.
    /// </summary>
    private const string SENTRY_DSN = "";

    /// <summary>
    /// Set by CreateMauiApp, before the App type is first used.
    /// </summary>
    public static ILoggerFactory LoggerFactory { get; private set; }

    public static MauiApp CreateMauiApp()
    {
        // Debug output goes to the standard error stream; the file keeps a week of daily logs in
        // the app data folder.
        Log.Logger = new LoggerConfiguration()
            .MinimumLevel.Information()
            .WriteTo.Console(standardErrorFromLevel: LogEventLevel.Verbose)
            .WriteTo.File(Path.Combine(FileSystem.AppDataDirectory, "Logs", "glam-.log"),
                rollingInterval: RollingInterval.Day, retainedFileCountLimit: 7)
            .CreateLogger();

        // Events and breadcrumbs are masked before they leave the device.
        SentrySdk.Init(options =>
        {
            options.Dsn = SENTRY_DSN;
            options.SetBeforeSend((evenement, hint) => SentryMasquageHelper.Masquer(evenement));
            options.SetBeforeBreadcrumb((filAriane, hint) => SentryMasquageHelper.Masquer(filAriane));
        });

        var builder = MauiApp.CreateBuilder();
        builder
            .UseMauiApp<App>()
            .ConfigureSyncfusionCore()
            .ConfigureFonts(fonts =>
            {
                fonts.AddFont(InterFont.FontFileName, InterFont.FontAlias);
                fonts.AddFont(InterMediumFont.FontFileName, InterMediumFont.FontAlias);
                fonts.AddFont(InterSemiBoldFont.FontFileName, InterSemiBoldFont.FontAlias);
                fonts.AddFont(InterBoldFont.FontFileName, InterBoldFont.FontAlias);
                fonts.AddFont(UniconsFont.FontFileName, UniconsFont.FontAlias);
            });
        builder.Logging.AddSerilog(dispose: true);

        InitialiserApplication();

        var app = builder.Build();
        LoggerFactory = app.Services.GetRequiredService<ILoggerFactory>();
        return app;
    }

    /// <summary>
    /// The services the view models resolve, then the shared state. Must run before the App
    /// builds its shell: the first screen reads the settings loaded here.
    /// </summary>
    public static void InitialiserApplication()
    {
        Mvx.IoCProvider.RegisterType<ISettingsProvider, SettingsProviderImpl>();
        Mvx.IoCProvider.RegisterType<MvvmCross.Base.IMvxJsonConverter, MvvmCross.Plugin.Json.MvxJsonConverter>();
        Mvx.IoCProvider.RegisterType<IFileLauncher, FileLauncher>();
        ApplicationViewModel.Instance.Initialize();
    }
}
