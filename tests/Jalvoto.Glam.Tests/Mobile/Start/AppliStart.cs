using System.Globalization;
using System.Net;
using System.Net.Sockets;
using Jalvoto.Glam.Mobile;
using Jalvoto.Glam.Mobile.Core.Models;
using Jalvoto.Glam.Mobile.Core.Services.Implementations;
using Jalvoto.Glam.Mobile.Core.ViewModels;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation;
using Jalvoto.Glam.Mobile.ViewModels.PopUp;
using MauiHost;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Dispatching;
using Mopups.Services;

namespace Jalvoto.Glam.Tests.Mobile.Start;

/// <summary>
/// The server stand-in on a free port of 127.0.0.1, and the platform stand-in (MauiHost's UI thread,
/// Essentials and window) under which each test starts the app in a new data folder.
/// </summary>
public sealed class AppliStart
{
    public const string Email = "admin@glam.example";
    public const string MotDePasse = "Admin#2024";

    static readonly Lazy<HostDispatcher> FilUi = new(() =>
    {
        HostDispatcher dispatcher = null;
        using var pret = new ManualResetEventSlim();
        // The UI thread has a French device's regional settings, as under MauiHost.
        new Thread(() => { CultureInfo.CurrentCulture = CultureInfo.GetCultureInfo("fr-FR"); dispatcher = HostDispatcher.Install(); pret.Set(); dispatcher.Run(); }) { IsBackground = true }.Start();
        pret.Wait();
        return dispatcher;
    });

    public string Serveur { get; }
    public HostWindow Fenetre { get; private set; }

    public AppliStart()
    {
        var ecoute = new TcpListener(IPAddress.Loopback, 0);
        ecoute.Start();
        int port = ((IPEndPoint)ecoute.LocalEndpoint).Port;
        ecoute.Stop();
        Serveur = $"http://127.0.0.1:{port}";
        var point = typeof(GlamServer.Store).Assembly.EntryPoint;
        new Thread(() => point.Invoke(null, [new[] { "--urls", Serveur }])) { IsBackground = true }.Start();
        using var client = new HttpClient();
        for (int i = 0; i < 100; i++)
        {
            try { if (client.GetAsync(Serveur + "/api/auth/Alive").Result.IsSuccessStatusCode) return; }
            catch (AggregateException) { }
            Thread.Sleep(100);
        }
        throw new TimeoutException("Le serveur ne répond pas");
    }

    /// <summary>Starts the app as the platform does, in a new data folder.</summary>
    public async Task Demarrer(bool serveurEnregistre = false)
    {
        HostEssentials.Install(Directory.CreateTempSubdirectory("glam-start-").FullName, typeof(MauiProgram).Assembly);
        await Ui(() =>
        {
            ApplicationViewModel.Instance = new ApplicationViewModel();
            if (serveurEnregistre)
            {
                MauiProgram.InitialiserApplication();
                new SettingsProviderImpl().Save(new GlamSettings { Dns = Serveur });
            }
            var app = MauiProgram.CreateMauiApp();
            Fenetre = new HostWindow(app);
            Fenetre.Open((Application)app.Services.GetRequiredService<IApplication>());
            new TextScreen(Fenetre).Render();
        });
    }

    /// <summary>Logs in from the login screen as the user does, and waits for the home page.</summary>
    public async Task<BaseNavigationViewModel> Connecter(string email = Email, string motDePasse = MotDePasse, bool modeMobile = false)
    {
        var navigation = ApplicationViewModel.Instance.BaseNavigationViewModel;
        await Attendre(() => navigation.NavigationViewModel is IdentificationViewModel);
        var identification = (IdentificationViewModel)navigation.NavigationViewModel;
        await Ui(() => { identification.UtilEmail = email; identification.UtilMotDePasse = motDePasse; identification.IsLocal = modeMobile; identification.ConnecterCommand.Execute(null); });
        await Attendre(() => navigation.NavigationViewModel is AccueilViewModel);
        return navigation;
    }

    /// <summary>
    /// Closes the app, as the platform does when its window closes, once its loading overlay has
    /// gone: a load still under way would close it on the next test's app.
    /// </summary>
    public void Arreter()
    {
        Attendre(() => !MopupService.Instance.PopupStack.Any(p => p is LoadingPopupt)).Wait();
        Ui(() => Application.Current = null).Wait();
    }

    public Task Ui(Action action) => FilUi.Value.DispatchAsync(action);

    public async Task Attendre(Func<bool> condition)
    {
        for (int i = 0; i < 300 && !await FilUi.Value.DispatchAsync(condition); i++)
            await Task.Delay(50);
        Assert.True(await FilUi.Value.DispatchAsync(condition));
    }
}
