// Stands in for the phone or desktop platform: no MAUI platform exists here, so this console
// program does the platform's part and no more. It installs the UI thread's dispatcher and the
// Essentials services, calls MauiProgram.CreateMauiApp() as a platform head does, creates the
// application's window, shows its current page as text and passes on the user's touches:
//   tap N          touch the element of line N (button, link, check box, list row, dialog button)
//   type N text    type text into the entry of line N
//   pick N i       choose entry i (from 0) of the list of line N
//   look           show the page again
//   quit
// Usage: MauiHost [data folder]   (default: the user's local application data folder)
using System.Diagnostics;
using Microsoft.Extensions.DependencyInjection;
using Jalvoto.Glam.Mobile;
using Jalvoto.Glam.Mobile.ViewModels.PopUp;
using MauiHost;
using Mopups.Services;

var dataFolder = args.Length > 0 ? Path.GetFullPath(args[0])
    : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Jalvoto.Glam.Mobile");

// The device's regional settings: the app's users work on French machines (numbers and dates as fr-FR).
System.Globalization.CultureInfo.DefaultThreadCurrentCulture = System.Globalization.CultureInfo.CurrentCulture = System.Globalization.CultureInfo.GetCultureInfo("fr-FR");
var dispatcher = HostDispatcher.Install();
HostEssentials.Install(dataFolder, typeof(MauiProgram).Assembly);
var http = new HttpWatch();

HostWindow window = null;
TextScreen screen = null;
dispatcher.Dispatch(() =>
{
    var app = MauiProgram.CreateMauiApp();
    window = new HostWindow(app);
    window.Open((Application)app.Services.GetRequiredService<IApplication>());
    screen = new TextScreen(window);
});

var input = new Thread(() =>
{
    Show();
    string line;
    while ((line = Console.ReadLine()) != null)
    {
        var parts = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0) continue;
        if (parts[0] == "quit") break;
        dispatcher.Dispatch(() =>
        {
            switch (parts[0])
            {
                case "tap" when parts.Length >= 2: screen.Tap(int.Parse(parts[1])); break;
                case "type" when parts.Length >= 2: screen.Type(int.Parse(parts[1]), parts.Length > 2 ? parts[2] : ""); break;
                case "pick" when parts.Length == 3: screen.Pick(int.Parse(parts[1]), int.Parse(parts[2])); break;
                case "look": break;
                default: Console.WriteLine("[hôte] commandes : tap N | type N texte | pick N i | look | quit"); break;
            }
        });
        Show();
    }
    dispatcher.Stop();
}) { IsBackground = true };
input.Start();
dispatcher.Run();

// Waits until the UI thread and the network have been quiet for a moment and the app's loading
// overlay has gone (at most a minute in all), then prints the page.
void Show()
{
    var until = Stopwatch.StartNew();
    var shown = false;
    while (!shown)
    {
        while (until.Elapsed < TimeSpan.FromSeconds(60) && (dispatcher.IdleFor < 300 || http.InFlight > 0))
            Thread.Sleep(50);
        using var done = new ManualResetEventSlim();
        dispatcher.Dispatch(() =>
        {
            try
            {
                shown = until.Elapsed >= TimeSpan.FromSeconds(60) || !MopupService.Instance.PopupStack.Any(p => p is LoadingPopupt);
                if (shown) Console.Write("\n" + screen.Render() + "> ");
            }
            finally { done.Set(); }
        });
        done.Wait();
    }
}

/// <summary>Counts the HTTP requests under way, so the page is shown once their answers are in.</summary>
sealed class HttpWatch : IObserver<DiagnosticListener>, IObserver<KeyValuePair<string, object>>
{
    int _inFlight;
    public int InFlight => Volatile.Read(ref _inFlight);

    public HttpWatch() => DiagnosticListener.AllListeners.Subscribe(this);

    public void OnNext(DiagnosticListener listener)
    {
        if (listener.Name == "HttpHandlerDiagnosticListener")
            listener.Subscribe(this, name => name is "System.Net.Http.Request" or "System.Net.Http.Response");
    }

    public void OnNext(KeyValuePair<string, object> e)
    {
        if (e.Key == "System.Net.Http.Request") Interlocked.Increment(ref _inFlight);
        else if (e.Key == "System.Net.Http.Response") Interlocked.Decrement(ref _inFlight);
    }

    public void OnCompleted() { }
    public void OnError(Exception error) { }
}
