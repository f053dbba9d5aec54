/*
 * Exercises the meublé screens reached from the Établissements menu: search, opening a row,
 * creation, editing, deletion, new visits and offline work. Rechercher starts the app, logs in,
 * opens the menu and runs a search, returning once the status message reports results. Ouvrir then
 * opens one row by its trade name and waits for the page's commune list. Saved values are checked
 * by reading them back through ApiMeubleManager, or through LocalMeubleManager after an offline
 * save. Repondre presses a button on whichever dialog is pending.
 */
using Jalvoto.Glam.Mobile.Core.Services.Manager;
using Jalvoto.Glam.Mobile.Core.ViewModels;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesMeubles;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesVisites;
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Tests.Mobile.Start;
using MauiHost;

namespace Jalvoto.Glam.Tests.Mobile.Jobs;

/// <summary>
/// J7, J8, J9, J16: the meublés (menu Établissements), with the views shown in the host window.
/// </summary>
[Collection("Mobile")]
public class MeublesTests(AppliStart appli) : IClassFixture<AppliStart>, IDisposable
{
    /// <summary>
    /// The id expected for the row named Chalet Les Gentianes. It is used to find that row in lists
    /// and to read it back from the server.
    /// </summary>
    static readonly Guid Chalet = Guid.Parse("0e000000-0000-4000-8000-000000000001");

    public void Dispose() => appli.Arreter();

    /// <summary>
    /// Read on each use, so it follows the navigation view model in place after a sign-out and a
    /// new login.
    /// </summary>
    BaseNavigationViewModel Navigation => ApplicationViewModel.Instance.BaseNavigationViewModel;

    /// <summary>Logs in, opens the menu Établissements and searches with the given criteria.</summary>
    async Task<LesMeublesViewModel> Rechercher(Action<LesMeublesViewModel> criteres = null)
    {
        await appli.Demarrer(serveurEnregistre: true);
        await appli.Connecter();
        await appli.Ui(() => Navigation.ListeElementNavigation.First(e => e.Libelle == "Établissements").ClickCommand.Execute(null));
        await appli.Attendre(() => Navigation.NavigationViewModel is LesMeublesViewModel);
        var liste = (LesMeublesViewModel)Navigation.NavigationViewModel;
        await appli.Ui(() => { criteres?.Invoke(liste); liste.ClickSearchButtonCommand.Execute(null); });
        // The search is done when StatusMessage ends with "Résultats". While the message is still
        // null, ?. and == true make the check false instead of throwing.
        await appli.Attendre(() => liste.StatusMessage?.EndsWith("Résultats") == true);
        return liste;
    }

    async Task<LesMeublesDetailViewModel> Ouvrir(LesMeublesViewModel liste, string denomination)
    {
        // Opens the first row with this trade name, through its edit command.
        await appli.Ui(() => liste.ListeMeubles.First(x => x.DenominationCommerciale == denomination).ModifierMeubleCommand.Execute(null));
        await appli.Attendre(() => Navigation.NavigationViewModel is LesMeublesDetailViewModel);
        // The user waits for the page to load; the communes offered are the last thing it sets.
        var fiche = (LesMeublesDetailViewModel)Navigation.NavigationViewModel;
        await appli.Attendre(() => fiche.ListeCommuneFiltrees != null);
        return fiche;
    }

    async Task Repondre(string bouton)
    {
        // Waits for any pending dialog, not one holding the label. It must therefore be called
        // only when the expected dialog is the next one to appear.
        await appli.Attendre(() => appli.Fenetre.Pending != null);
        await appli.Ui(() => appli.Fenetre.Pending.Buttons.First(b => b.Label == bouton).Answer());
    }

    [Fact]
    public async Task Recherche_FiltreParCriteresEtOuvreLeMeuble()
    {
        // A postal code combined with the classement flag narrows the results to the chalet alone,
        // as the next assertion requires.
        var liste = await Rechercher(l => { l.CodePostal = "74220"; l.isClassement3 = true; });

        Assert.Equal(["Chalet Les Gentianes"], liste.ListeMeubles.Select(x => x.DenominationCommerciale));
        // Opened as the user does: the row's edit icon in the list.
        await appli.Ui(() =>
        {
            var ecran = new TextScreen(appli.Fenetre);
            // Takes the first rendered line bound to ModifierMeubleCommand. Its first token is the
            // element number: a line "7 tap: ModifierMeubleCommand" gives 7, and Tap acts on
            // element 7.
            ecran.Tap(int.Parse(ecran.Render().Split('\n').First(l => l.Contains("tap: ModifierMeubleCommand")).Trim().Split(' ')[0]));
        });
        await appli.Attendre(() => Navigation.NavigationViewModel is LesMeublesDetailViewModel);
        var fiche = (LesMeublesDetailViewModel)Navigation.NavigationViewModel;
        // The opened page holds the chalet's id and name, which shows the tap reached the right
        // row.
        Assert.Equal(Chalet, fiche.MeubleID);
        Assert.Equal("Chalet Les Gentianes", fiche.NomEtablissement);
    }

    [Fact]
    public async Task Fiche_SeCreePuisSeModifieEtSEnregistre()
    {
        var liste = await Rechercher();
        await appli.Ui(() => liste.AjouterMeubleCommand.Execute(null));
        await appli.Attendre(() => Navigation.NavigationViewModel is LesMeublesDetailViewModel);
        var fiche = (LesMeublesDetailViewModel)Navigation.NavigationViewModel;
        // Typing "pet" filters the owners, and the wait lasts until at least one owner is offered.
        await appli.Ui(() => fiche.StringRechercheProprietaire = "pet");
        await appli.Attendre(() => fiche.ListeProprietaires.Any());
        await appli.Ui(() => { fiche.ProprietaireSelectionne = fiche.ListeProprietaires[0]; fiche.IsProprietaireChecked = true; fiche.Adresse1 = "Gîte du Lac"; });
        await appli.Ui(() => fiche.EnregistrerCommand.Execute(null));
        // A non-empty MeubleID shows the save created the meublé on the server.
        await appli.Attendre(() => fiche.MeubleID != Guid.Empty);
        Assert.Equal("Gîte du Lac", (await new ApiMeubleManager().GetMeuble(fiche.MeubleID)).MeubAdresse1);

        // An existing meublé keeps its owner once its page is shown, and saves what is changed.
        await appli.Ui(() => ApplicationViewModel.Instance.NavigateBack());
        // The list is searched again so that it contains the meublé just created.
        await appli.Ui(() => liste.ClickSearchButtonCommand.Execute(null));
        await appli.Attendre(() => liste.ListeMeubles.Any(x => x.DenominationCommerciale == "Gîte du Lac"));
        var chalet = await Ouvrir(liste, "Chalet Les Gentianes");
        await appli.Ui(() => chalet.Observations = "Vue sur les Aravis");
        await appli.Ui(() => chalet.EnregistrerCommand.Execute(null));
        // IsMajEnCours turning false marks the end of the save.
        await appli.Attendre(() => !chalet.IsMajEnCours);
        var enregistre = await new ApiMeubleManager().GetMeuble(Chalet);
        Assert.Equal("Vue sur les Aravis", enregistre.MeubObservations);
        // The owner id read back is still the one already recorded, so opening and saving the page
        // did not clear it.
        Assert.Equal(Guid.Parse("0d000000-0000-4000-8000-000000000001"), enregistre.ProprietaireID);
    }

    [Fact]
    public async Task Fiche_LaCommuneChoisieSousUnAutreCodePostalEnregistreCeCodePostal()
    {
        var fiche = await Ouvrir(await Rechercher(), "Appartement Le Pâquier");
        // The partial postal code "7437" must leave exactly one commune; Single throws otherwise.
        await appli.Ui(() => fiche.StringRechercheCommune = "7437");
        await appli.Ui(() => { fiche.CommuneSelectionnee = fiche.ListeCommuneFiltrees.Single(); fiche.EnregistrerCommand.Execute(null); });
        await appli.Attendre(() => !fiche.IsMajEnCours);
        var enregistre = await new ApiMeubleManager().GetMeuble(Guid.Parse("0e000000-0000-4000-8000-000000000002"));
        // Commune 74010 was chosen through postal code 74370, and that postal code, not another
        // one belonging to the commune, is the one stored.
        Assert.Equal(("74010", "74370"), (enregistre.CommuneID, enregistre.MeubCodePostal));
    }

    [Fact]
    public async Task Fiche_LaRechercheDuProprietaireAccepteUnContactSansNom()
    {
        var fiche = await Ouvrir(await Rechercher(), "Chalet Les Gentianes");
        // Creates, directly through the API, an owner that has only a company name and no person
        // name.
        var societe = await new ApiContactManager().Enregistrer(new Jalvoto.Glam.Models.Contact { ContType = eTypeContact.Proprietaire, ContRaisonSociale = "SCI Les Gentianes" });
        await appli.Ui(() => fiche.StringRechercheProprietaire = "sci");
        // The search is typed in lower case, and ListeProprietaires may still be null before the
        // first results arrive.
        await appli.Attendre(() => fiche.ListeProprietaires?.Any(p => p.ContID == societe.ContactID) == true);
    }

    [Fact]
    public async Task Retour_EnregistrementAccepteMaisRefuseResteSurLaFiche()
    {
        var fiche = await Ouvrir(await Rechercher(), "Chalet Les Gentianes");
        // Agent as requester, but the chalet has no agent: the required-field checks fail.
        await appli.Ui(() => fiche.IsMandataireChecked = true);
        Task retour = null;
        // NavigateBack returns a task that completes only after the save dialog is answered. It is
        // therefore captured inside Ui and awaited after Repondre.
        await appli.Ui(() => retour = ApplicationViewModel.Instance.NavigateBack());
        await Repondre("Enregistrer");
        await retour;
        Assert.Equal("Tous les champs obligatoires ne sont pas renseignés", Navigation.ToastConfiguration?.Message);
        // The refused save shows its toast and keeps the same detail instance as the current page.
        Assert.Same(fiche, Navigation.NavigationViewModel);
    }

    [Fact]
    public async Task Suppression_RefuseeAvecVisitesTermineesSinonFaite()
    {
        var liste = await Rechercher();
        // A second meublé with no visits is created through the API. The list is then searched
        // again so that the new row appears.
        var copie = await new ApiMeubleManager().Enregistrer(new Meuble { MeubAdresse1 = "À supprimer", ProprietaireID = Guid.Parse("0d000000-0000-4000-8000-000000000001") });
        await appli.Ui(() => liste.ClickSearchButtonCommand.Execute(null));
        await appli.Attendre(() => liste.ListeMeubles.Any(x => x.Id == copie.MeubleID));

        await appli.Ui(() => liste.ListeMeubles.First(x => x.Id == Chalet).SupprimerMeubleCommand.Execute(null));
        await Repondre("Confirmer");
        // Deleting the chalet is refused with a toast starting with "Suppression impossible", and
        // the row stays in the list.
        await appli.Attendre(() => Navigation.ToastConfiguration?.Message?.StartsWith("Suppression impossible") == true);
        await appli.Ui(() => liste.ListeMeubles.First(x => x.Id == copie.MeubleID).SupprimerMeubleCommand.Execute(null));
        await Repondre("Confirmer");

        // The meublé with no visits is deleted, and the chalet is still listed.
        await appli.Attendre(() => liste.ListeMeubles.All(x => x.Id != copie.MeubleID));
        Assert.Contains(liste.ListeMeubles, x => x.Id == Chalet);
    }

    [Fact]
    public async Task NouvelleVisite_ProposeLesGrillesEtOuvreLaGrille2022()
    {
        var fiche = await Ouvrir(await Rechercher(), "Chalet Les Gentianes");

        await appli.Ui(() => fiche.AjouterVisiteCommand.Execute(null));
        await appli.Attendre(() => appli.Fenetre.Pending != null);
        // The dialog must offer exactly these buttons, in this order.
        Assert.Equal(["Grille meublés (Classement 2022)", "Annuler"], appli.Fenetre.Pending.Buttons.Select(b => b.Label));
        await Repondre("Grille meublés (Classement 2022)");

        await appli.Attendre(() => Navigation.NavigationViewModel is ResultatVisite2022ViewModel);
        var visite = ((ResultatVisite2022ViewModel)Navigation.NavigationViewModel).LaVisite;
        // The new visit uses the 2022 grid and belongs to the chalet.
        Assert.Equal((eGrilleVisite.Classement2022, Chalet), (visite.VisiGrille, visite.MeubleID));
    }

    [Fact]
    public async Task HorsLigne_LeMeubleExtraitSOuvreAvecSonMandataireEtSEnregistre()
    {
        // The trade-name filter leaves a single row, so Single picks the apartment for extraction.
        var liste = await Rechercher(l => l.Denomination = "Pâquier");
        await appli.Ui(() => liste.ListeMeubles.Single().RecupererOffline.Execute(null));
        await Repondre("Confirmer");
        // The extraction is finished when the row reports EstOfflineActif.
        await appli.Attendre(() => liste.ListeMeubles.Any(x => x.DenominationCommerciale == "Appartement Le Pâquier" && x.EstOfflineActif));
        await appli.Ui(() => Navigation.SignOutCommand.Execute(null));
        // Logging in again in mobile mode makes the next save go to the local store, which
        // LocalMeubleManager reads back at the end of the test.
        await appli.Connecter(modeMobile: true);
        await appli.Ui(() => Navigation.ListeElementNavigation.First(e => e.Libelle == "Établissements").ClickCommand.Execute(null));
        // The list must have rows before Ouvrir searches them by name.
        await appli.Attendre(() => (Navigation.NavigationViewModel as LesMeublesViewModel)?.ListeMeubles?.Count > 0);

        // Only the owner was taken offline with the meublé: its agent is the copy stored with it.
        var fiche = await Ouvrir((LesMeublesViewModel)Navigation.NavigationViewModel, "Appartement Le Pâquier");
        Assert.Equal("Alpes Location Gestion - Annecy", fiche.MandataireSelectionne?.Libelle);
        await appli.Ui(() => { fiche.Observations = "Relevé hors ligne"; fiche.EnregistrerCommand.Execute(null); });
        await appli.Attendre(() => !fiche.IsMajEnCours);
        Assert.Equal("Relevé hors ligne", (await new LocalMeubleManager().GetMeuble(Guid.Parse("0e000000-0000-4000-8000-000000000002"))).MeubObservations);
    }
}
