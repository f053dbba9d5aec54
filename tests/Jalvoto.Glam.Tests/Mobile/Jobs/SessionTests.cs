/*
 * Covers session features of the mobile app: the header, the home page's memo and visit list, the
 * help page and its cache reset, sending an error to support, and the password reset and change
 * flows. SessionTests supplies helpers that MotDePasseTests reuses by building its own
 * SessionTests on its own fixture. Identification waits for the login screen, Connecter logs in
 * and returns the home view model, and Repondre waits for a dialog with an exact message and
 * presses one of its buttons by index.
 */
using Jalvoto.Glam.Mobile.Core.ViewModels;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation;
using Jalvoto.Glam.Models.DTO.Utilisateur;
using Jalvoto.Glam.Tests.Mobile.Start;
using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace Jalvoto.Glam.Tests.Mobile.Jobs;

/// <summary>
/// J5 (header), J6 (home and memo), J22 (Aide), J23 (report to support), against the server stand-in.
/// </summary>
[Collection("Mobile")]
public class SessionTests(AppliStart appli) : IClassFixture<AppliStart>, IDisposable
{
    /// <summary>
    /// Public and constant so MotDePasseTests can log in with the same account.
    /// </summary>
    public const string Technicien = "technicien@glam.example";

    public void Dispose() => appli.Arreter();

    /// <summary>
    /// Internal, like the helpers below, so MotDePasseTests can use them through its own
    /// SessionTests instance.
    /// </summary>
    internal BaseNavigationViewModel Navigation => ApplicationViewModel.Instance.BaseNavigationViewModel;

    internal async Task<IdentificationViewModel> Identification()
    {
        await appli.Attendre(() => Navigation.NavigationViewModel is IdentificationViewModel);
        return (IdentificationViewModel)Navigation.NavigationViewModel;
    }

    internal async Task<AccueilViewModel> Connecter(string email = AppliStart.Email, string motDePasse = AppliStart.MotDePasse)
    {
        await appli.Connecter(email, motDePasse);
        // The cast assumes the login ends on the home page; any other page makes it throw
        // InvalidCastException.
        return (AccueilViewModel)Navigation.NavigationViewModel;
    }

    /// <summary>
    /// The button is chosen by position, and the first one is the default. The wait matches the
    /// whole message text exactly.
    /// </summary>
    internal async Task Repondre(string message, int bouton = 0)
    {
        await appli.Attendre(() => appli.Fenetre.Pending?.Message == message);
        await appli.Ui(() => appli.Fenetre.Pending.Buttons[bouton].Answer());
    }

    [Fact]
    public async Task Entete_AideAccueilEtDeconnexion()
    {
        await appli.Demarrer(serveurEnregistre: true);
        await Connecter();
        // The password was not to be remembered, so the saved settings don't hold it.
        Assert.Null(ApplicationViewModel.Instance.Settings.UtilMotDePasse);
        // The menu sits in the header's horizontal scroll view, so it scrolls sideways on a narrow window.
        await appli.Ui(() =>
        {
            // Finds the single Navigation control in the current Shell page's visual tree. Single
            // throws if none or several are found.
            var entete = ((Shell)appli.Fenetre.Window.Page).CurrentPage.GetVisualTreeDescendants().OfType<Jalvoto.Glam.Mobile.Forms.Navigation.Navigation>().Single();
            Assert.IsType<ScrollView>(entete.FindByName<View>("NavigationBar").Parent);
        });

        await appli.Ui(() => Navigation.AideCommand.Execute(null));
        await appli.Attendre(() => Navigation.NavigationViewModel is SupportViewModel);
        await appli.Ui(() => Navigation.NaviguerVersHomePage.Execute(null));
        await appli.Attendre(() => Navigation.NavigationViewModel is AccueilViewModel);
        await appli.Ui(() => Navigation.SignOutCommand.Execute(null));
        await Identification();
        // After sign-out the login page is shown again and the application no longer counts a
        // connected user.
        Assert.False(ApplicationViewModel.Instance.UtilisateurConnecte);
    }

    [Fact]
    public async Task Accueil_ListeLesVisitesEtEnregistreLeMemo()
    {
        await appli.Demarrer(serveurEnregistre: true);
        var accueil = await Connecter(Technicien, "Visite#2024");
        // The home page is ready once the saved memo and at least one visit group have loaded.
        await appli.Attendre(() => accueil.Memo == "Penser aux renouvellements de printemps." && accueil.ListeVisitesEnCours?.Count > 0);
        Assert.True(accueil.EstModifiable);

        await appli.Ui(() => { accueil.Memo = "brouillon"; accueil.AnnulerMemo.Execute(null); });
        // Cancelling puts back the saved memo and clears the modified flag.
        await appli.Attendre(() => accueil.Memo == "Penser aux renouvellements de printemps." && !accueil.EstModifie);
        await appli.Ui(() => { accueil.Memo = "Réunion lundi"; accueil.MemoEnregistrer.Execute(null); });
        await appli.Attendre(() => !accueil.EstModifie);

        await appli.Ui(() => Navigation.NaviguerVersHomePage.Execute(null));
        // NaviguerVersHomePage builds a new home view model. Waiting for a different instance that
        // shows the new memo proves the memo was read back, not kept in memory.
        await appli.Attendre(() => Navigation.NavigationViewModel != accueil && (Navigation.NavigationViewModel as AccueilViewModel)?.Memo == "Réunion lundi");

        // A memo typed with Windows line breaks keeps one break per line once saved.
        var rouvert = (AccueilViewModel)Navigation.NavigationViewModel;
        await appli.Ui(() => { rouvert.Memo = "Réunion\r\nlundi"; rouvert.MemoEnregistrer.Execute(null); });
        await appli.Attendre(() => !rouvert.EstModifie);
        await appli.Ui(() => Navigation.NaviguerVersHomePage.Execute(null));
        // Example: "Réunion\r\nlundi" comes back as "Réunion\nlundi", with the \r dropped.
        await appli.Attendre(() => Navigation.NavigationViewModel != rouvert && (Navigation.NavigationViewModel as AccueilViewModel)?.Memo == "Réunion\nlundi");
    }

    [Fact]
    public async Task Accueil_ListeLesVisitesEnCoursDuTechnicien()
    {
        await appli.Demarrer(serveurEnregistre: true);
        var accueil = await Connecter(Technicien, "Visite#2024");
        await appli.Attendre(() => accueil.ListeVisitesEnCours?.Count > 0);
        // Seed visit 6 is his visit in progress; visit 1 is his finished one.
        Assert.Contains(Guid.Parse("0f000000-0000-4000-8000-000000000006"), accueil.ListeVisitesEnCours.SelectMany(g => g.ListeVisites).Select(v => v.Id));
    }

    [Fact]
    public async Task Aide_ViderLeCacheLeRechargeALaConnexionSuivante()
    {
        await appli.Demarrer(serveurEnregistre: true);
        await Connecter();
        await appli.Ui(() => Navigation.AideCommand.Execute(null));
        await appli.Attendre(() => Navigation.NavigationViewModel is SupportViewModel);

        // Clearing the cache signs the user out, so the login page comes back and the cache's
        // refresh date is empty.
        await appli.Ui(() => ((SupportViewModel)Navigation.NavigationViewModel).ViderLeCacheCommand.Execute(null));
        await Identification();
        Assert.Null(ApplicationViewModel.Instance.Settings.DateActualisationCache);

        await Connecter();
        // A new login refreshes the cache and sets its date again.
        Assert.NotNull(ApplicationViewModel.Instance.Settings.DateActualisationCache);
    }

    [Fact]
    public async Task ErreurInattendue_EstEnvoyeeAuSupport()
    {
        await appli.Demarrer(serveurEnregistre: true);
        await Connecter();

        // The returned task is discarded so the Ui call does not wait on the dialog opened below.
        await appli.Ui(() => _ = ApplicationViewModel.Instance.TraiterException(new InvalidOperationException("panne")));
        // The report dialog is the one that has a text entry.
        await appli.Attendre(() => appli.Fenetre.Pending?.HasEntry == true);
        // Fills in the description and presses the first button, which sends the report.
        await appli.Ui(() => { appli.Fenetre.Pending.Text = "visite du chalet"; appli.Fenetre.Pending.Buttons[0].Answer(); });
        await appli.Attendre(() => Navigation.ToastConfiguration?.Message == "Support Envoyé");
    }
}

/// <summary>
/// J3 and J4: the technicien's password, on a server of their own (the other tests keep the seed's).
/// </summary>
[Collection("Mobile")]
public class MotDePasseTests(AppliStart appli) : IClassFixture<AppliStart>, IDisposable
{
    const string Technicien = SessionTests.Technicien;
    /// <summary>
    /// The technician's user id, handed to MotDePasseViewModel together with the email.
    /// </summary>
    static readonly Guid TechnicienId = Guid.Parse("0b000000-0000-4000-8000-000000000002");
    /// <summary>
    /// Built on this class's fixture, so the helpers act on the same app as these tests.
    /// </summary>
    readonly SessionTests session = new(appli);

    public void Dispose() => appli.Arreter();

    [Fact]
    public async Task MotDePasseOublie_EnvoieUnMotDePasseProvisoire()
    {
        await appli.Demarrer(serveurEnregistre: true);
        var identification = await session.Identification();
        await appli.Ui(() => { identification.UtilEmail = Technicien; identification.MotDePasseOublieCommand.Execute(null); });
        // Confirms sending, then dismisses the message confirming the email was sent.
        await session.Repondre($"Envoyer un email avec un mot de passe temporaire à l'adresse {Technicien} ?");
        await session.Repondre($"Un email a été envoyé à l'adresse {Technicien}.");

        await appli.Ui(() => { identification.UtilMotDePasse = "Visite#2024"; identification.ConnecterCommand.Execute(null); });
        // The previous password is now rejected, shown by this exact dialog message.
        await session.Repondre("Authentification incorrecte.");
    }

    [Fact]
    public async Task MotDePasseExpire_EstChangeEtOuvreLAccueil()
    {
        await appli.Demarrer(serveurEnregistre: true);
        await session.Identification();
        // The access reset is requested directly from the API, which must answer true.
        Assert.True(await ApplicationViewModel.Instance.APIClient.PostAsync<CritereActivationCompte, bool>("/api/Utilisateur/EnvoyerParametresAcces", new CritereActivationCompte { Email = Technicien }));

        // What the login does when the server answers IsChangePassword.
        await appli.Ui(() => ApplicationViewModel.Instance.Navigate(new MotDePasseViewModel(Technicien, TechnicienId)));
        await appli.Attendre(() => session.Navigation.NavigationViewModel is MotDePasseViewModel);
        var page = (MotDePasseViewModel)session.Navigation.NavigationViewModel;
        // The same new value goes into both the password and its confirmation.
        await appli.Ui(() => { page.UtilMotDePasse = page.UtilMotDePasseConfirmation = "Nouveau#2026"; page.EnregistrerCommand.Execute(null); });
        await appli.Attendre(() => session.Navigation.NavigationViewModel is AccueilViewModel);

        await appli.Ui(() => session.Navigation.SignOutCommand.Execute(null));
        // Connecter casts the page after login to AccueilViewModel, so it succeeds only if the new
        // password was accepted.
        await session.Connecter(Technicien, "Nouveau#2026");
    }
}
