/*
 * Starts the app the way the platform would and checks its first two screens. With no server
 * saved, the app opens on the first-connection screen; saving the entered address there stores it
 * and leads to the login screen. With an address already saved, the app opens on login, where a
 * wrong password raises an error dialog and the right one opens the home page. Each test gets a
 * new data folder from Demarrer, and Dispose closes the app once its loading popup has gone.
 */
using Jalvoto.Glam.Mobile;
using Jalvoto.Glam.Mobile.Core.Models;
using Jalvoto.Glam.Mobile.Core.Services.Implementations;
using Jalvoto.Glam.Mobile.Core.ViewModels;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation;

namespace Jalvoto.Glam.Tests.Mobile.Start;

/// <summary>
/// J1 and J2: the app as the platform starts it (MauiProgram, App, AppShell), its view models and
/// the server stand-in.
/// </summary>
[Collection("Mobile")]
public class StartTests(AppliStart appli) : IClassFixture<AppliStart>, IDisposable
{
    public void Dispose() => appli.Arreter();

    [Fact]
    public async Task PremiereConnexion_EnregistreLeServeurEtMeneALIdentification()
    {
        await appli.Demarrer();
        var navigation = ApplicationViewModel.Instance.BaseNavigationViewModel;
        // IsType asserts the screen type and returns the view model cast.
        var premiere = Assert.IsType<PremiereConnexionViewModel>(navigation.NavigationViewModel);

        await appli.Ui(() => { premiere.DNS = appli.Serveur; premiere.ClickSaveButtonCommand.Execute(null); });

        await appli.Attendre(() => navigation.NavigationViewModel is IdentificationViewModel);
        // Reads the settings back from the device, which shows the address was saved.
        Assert.Equal(appli.Serveur, new SettingsProviderImpl().Load<GlamSettings>().Dns);
    }

    [Fact]
    public async Task Identification_RefuseUnMauvaisMotDePasseEtOuvreLAccueil()
    {
        await appli.Demarrer(serveurEnregistre: true);
        var navigation = ApplicationViewModel.Instance.BaseNavigationViewModel;
        var identification = Assert.IsType<IdentificationViewModel>(navigation.NavigationViewModel);

        await appli.Ui(() =>
        {
            identification.UtilEmail = AppliStart.Email;
            identification.UtilMotDePasse = "pas-le-bon";
            identification.ConnecterCommand.Execute(null);
        });
        // The wrong password raises a pending dialog; the test waits for it before reading its
        // Message.
        await appli.Attendre(() => appli.Fenetre.Pending != null);
        Assert.Equal("Authentification incorrecte.", appli.Fenetre.Pending.Message);
        // Dismisses the dialog with its first button, so the screen can take the next attempt.
        await appli.Ui(() => appli.Fenetre.Pending.Buttons[0].Answer());

        await appli.Ui(() => { identification.UtilMotDePasse = AppliStart.MotDePasse; identification.ConnecterCommand.Execute(null); });

        await appli.Attendre(() => navigation.NavigationViewModel is AccueilViewModel);
        // A successful login fills the navigation menu on the home page.
        Assert.NotEmpty(navigation.ListeElementNavigation);
    }
}
