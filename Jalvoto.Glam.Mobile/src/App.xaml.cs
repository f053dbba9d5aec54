/*
 * Sets up the app at launch: registers the Syncfusion licence, forces the French UI culture,
 * configures dialogs and shows the shell, then sends unhandled and unobserved task exceptions to
 * one shared handler. On start, it titles the page and sets its minimum size.
 */
using Jalvoto.Glam.Mobile.Core.Extension;
using Jalvoto.Glam.Mobile.Helpers;
using Jalvoto.Glam.Mobile.ViewModels;
using Syncfusion.Licensing;
using System.Globalization;

namespace Jalvoto.Glam.Mobile;

public partial class App : Application
{
    private const string SYNCFUSION_LICENCE = "YOUR_SYNCFUSION_LICENSE_KEY";

    public App()
    {
        // Registered before InitializeComponent so the licence is in place before any Syncfusion
        // control from the XAML is created.
        SyncfusionLicenseProvider.RegisterLicense(SYNCFUSION_LICENCE);

        InitializeComponent();
        CultureInfo.CurrentUICulture = CultureInfo.GetCultureInfo("fr-FR");        

        UserDialogsExtensions.ConfigUserDialogs();

        MainPage = new AppShell();

        // Handler global pour exceptions non gérées
        AppDomain.CurrentDomain.UnhandledException += (s, e) =>
            GlobalExceptionHandler.HandleException(e.ExceptionObject as Exception, "AppDomain.UnhandledException");

        TaskScheduler.UnobservedTaskException += (s, e) =>
        {
            GlobalExceptionHandler.HandleException(e.Exception, "TaskScheduler.UnobservedTaskException");
            // Marking it observed after logging makes the runtime treat the task exception as
            // handled.
            e.SetObserved();
        };
    }

    protected override void OnStart()
    {
        MainPage.Title = "Glam";
        MainPage.MinimumHeightRequest = 900;
        MainPage.MinimumWidthRequest = 900;
    }

    protected override void OnSleep()
    {
    }

    protected override void OnResume()
    {
    }
}
