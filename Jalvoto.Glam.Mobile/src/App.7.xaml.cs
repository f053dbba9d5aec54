/*
 * Prepares the running app at start-up. It fixes the process culture's date formats, reports
 * unhandled and unobserved task exceptions to Sentry, and binds the main thread's synchronization
 * context. It then fills GlobalStatics with menu and navigation bundles read as JSON string
 * resources, and starts an empty session list. Two static helpers give callers a new
 * NavigationCallback, and one of them also returns the current App cast to its concrete type.
 */
using System.Globalization;
using Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC.UC_LaVisite;
using Jalvoto.Glam.Models.Navigation;
using Microsoft.Extensions.Logging;
using Microsoft.Maui.ApplicationModel;
using Newtonsoft.Json;
using Sentry;

namespace Jalvoto.Glam.Mobile;

public partial class App : Application
{
    internal delegate void CallBackNavigation();

    /// <summary>
    /// Created once, when the type is first used, from MauiProgram's factory; the null-conditional
    /// calls below let the constructor go on if this is null.
    /// </summary>
    private static readonly ILogger<App> _logger = MauiProgram.LoggerFactory.CreateLogger<App>();

    public App()
    {
        // ReSharper disable once LocalVariableHidesMember
        using var _scope = _logger?.BeginNamedScope(nameof(App));
        _logger?.LogTrace(string.Empty);
        // Loads the XAML resources; the TryGetResource lookups further down depend on them being
        // present.
        this.InitializeComponent();

        // One new culture keeps the current culture's name, ignores user overrides (false) and
        // becomes both CurrentCulture and CurrentUICulture. Its dates show as a two-digit day, an
        // invariant abbreviated month name and a four-digit year, and its times use a 24-hour
        // clock with seconds.
        CultureInfo.CurrentCulture =
            CultureInfo.CurrentUICulture =
                new CultureInfo(CultureInfo.CurrentCulture.Name, false)
                {
                    DateTimeFormat =
                    {
                        ShortDatePattern = "dd MMM yyyy",
                        LongDatePattern = "dd MMM yyyy HH:mm:ss",
                        ShortTimePattern = "HH:mm:ss",
                        AbbreviatedMonthNames = CultureInfo.InvariantCulture.DateTimeFormat.AbbreviatedMonthNames,
                        AbbreviatedDayNames = CultureInfo.InvariantCulture.DateTimeFormat.AbbreviatedDayNames,
                        MonthNames = CultureInfo.InvariantCulture.DateTimeFormat.MonthNames,
                        DayNames = CultureInfo.InvariantCulture.DateTimeFormat.DayNames
                    }
                };

        // Gère les exceptions non gérées
        AppDomain.CurrentDomain.UnhandledException += (_, args) =>
        {
            // ExceptionObject is typed as object, so a thrown value that is not an Exception is
            // not reported.
            if (args.ExceptionObject is Exception exception)
            {
                // Capture l'exception avec Sentry
                _ = SentrySdk.CaptureException(exception);
            }
        };

        // Gère les tâches non observées
        TaskScheduler.UnobservedTaskException += (_, args) =>
        {
            // Capture l'exception avec Sentry
            _ = SentrySdk.CaptureException(args.Exception);
            // Marks the reported exception as observed, so the runtime treats it as handled.
            args.SetObserved();
        };

        // Installs MAUI's main-thread context on the current thread, so continuations captured
        // here are posted back through it.
        SynchronizationContext.SetSynchronizationContext(MainThread.SynchronizationContext);

        // Each bundle is set only when its resource key exists, otherwise GlobalStatics keeps its
        // prior value; a value that is not a string throws InvalidCastException, and all three use
        // the shared GlobalStatics.JsonBundle settings.
        if (Current.TryGetResource(nameof(MenuActions), out var value))
            GlobalStatics.BundleMenuActions =
                JsonConvert.DeserializeObject<MenuActions>((string)value, GlobalStatics.JsonBundle);
        if (Current.TryGetResource(nameof(MenusDynamics), out var value1))
            GlobalStatics.BundleMenusDynamics =
                JsonConvert.DeserializeObject<MenusDynamics>((string)value1, GlobalStatics.JsonBundle);
        if (Current.TryGetResource(nameof(Navigation), out var value2))
            GlobalStatics.BundleNavigation =
                JsonConvert.DeserializeObject<Navigation>((string)value2, GlobalStatics.JsonBundle);

        // Initialiser une liste en utilisant la collection à l'intérieur d'un objet
        GlobalStatics.BundleGlam = new Glam.Models.BundleGlam
        {
            ListeLesSessions = []
        };

        {
            bool isExecuting = true;

            // Attends 5 minutes pour annuler l'exécution si l'application ne répond pas
            Task.Delay(TimeSpan.FromMinutes(5))
                .ContinueWith(_ => isExecuting = false, TaskContinuationOptions.OnlyOnRanToCompletion);

            // Vérification d'exécution, sans bloquer le fil principal
            if (!isExecuting)
            {
                // Vérifie si la tâche d'attente a terminé pour sortir de la boucle
                if (isExecuting == false)
                {
                    // Annule l'exécution de l'application
                    _ = MainThread.InvokeOnMainThreadAsync(() =>
                    {
                        _ = GetPage5(out var MpCallBackNavigationForm);
                        Dispatcher.DispatchAsync(async () =>
                        {
                            _ = new MainPage().GotoPage<LesVisiteGeneralitesPage>(MpCallBackNavigationForm,
                                new LesVisiteGeneralitesPageViewModel(),
                                DeviceService.GetDeviceInfo().Platform == DevicePlatform.Android);

                            await Task.Delay(0);
                        });
                    });
                    // Quitter l'application
                    Quit();
                }
            }
        }
    }

    #region RouteActions

    /// <summary>
    ///     Permet de définir élégamment un NavigationCallback
    /// </summary>
    public static NavigationCallback SetNavigationCallBack()
    {
        // Each call returns a distinct, default-constructed callback with no shared state.
        var mpCallBackNavigationForm = new NavigationCallback();
        return mpCallBackNavigationForm;
    }

    /// <summary>
    ///     Permet de récupérer les NavigationCallback précédente
    /// </summary>
    /// <param name="mpCallBackNavigationForm"></param>
    public static App GetPage5(out NavigationCallback mpCallBackNavigationForm)
    {
        // The out value is always a new NavigationCallback rather than one kept from earlier; the
        // cast throws if Current is not an App.
        mpCallBackNavigationForm = new NavigationCallback();
        return (App)Current;
    }

    #endregion

    private sealed partial class InnerState
    {
    }
}
