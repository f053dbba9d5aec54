/*
 * Drives the mobile app's view models end to end on the UI thread, and after each action checks
 * the device's offline stores and the server API. Each test starts the app in a new data folder
 * with the server address already saved, logs in online or in mobile mode, and works through
 * screens. Helpers open the owner list, wait for a screen of a given type, and press "Confirmer"
 * on the pending dialog. They also count the offline contacts, meublés and visits left on the
 * device. Every wait goes through appli.Attendre, which polls on the UI thread about every 50 ms,
 * up to 300 times, and then asserts the condition. Dispose closes the app after each test.
 */
using Jalvoto.Glam.Mobile.Core.Extension;
using Jalvoto.Glam.Mobile.Core.Services.Manager;
using Jalvoto.Glam.Mobile.Core.ViewModels;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesMeubles;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesProprietaires;
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Tests.Mobile.Start;

namespace Jalvoto.Glam.Tests.Mobile.Jobs;

/// <summary>
/// J10, J12, J13, J14: owners and agents (menu "Prestataires"), taken offline, cancelled, edited in
/// "mode mobile" and synchronised back, against the server stand-in.
/// </summary>
[Collection("Mobile")]
public class OfflineTests(AppliStart appli) : IClassFixture<AppliStart>, IDisposable
{
    /// <summary>
    /// Id of the seeded owner that the offline tests extract and synchronise. Several asserts
    /// compare provisional ids with it, which shows that an extracted contact keeps its server id
    /// as its provisional id.
    /// </summary>
    static readonly Guid Bernard = Guid.Parse("0d000000-0000-4000-8000-000000000001");

    /// <summary>
    /// AppliStart.Arreter first waits for the loading popup to go. Otherwise a load that is still
    /// running could close the next test's app.
    /// </summary>
    public void Dispose() => appli.Arreter();

    /// <summary>
    /// Read on every use because each Demarrer replaces ApplicationViewModel.Instance. A cached
    /// value would still point at the previous test's app.
    /// </summary>
    static BaseNavigationViewModel Navigation => ApplicationViewModel.Instance.BaseNavigationViewModel;

    /// <summary>
    /// modeMobile ticks the login screen's IsLocal box, so the session works on the device store.
    /// </summary>
    Task Connecter(bool modeMobile = false) => appli.Connecter(modeMobile: modeMobile);

    /// <summary>
    /// Opens a new owner list and returns it once it shows at least one row. Online, the name
    /// filter is set and the search is run in one UI dispatch. In mobile mode (IsLocal) no search
    /// is issued, and the rows are expected to appear by themselves. If the list stays empty,
    /// Attendre fails the test.
    /// </summary>
    async Task<LesProprietairesViewModel> Prestataires(string nom = null)
    {
        await appli.Ui(() => ApplicationViewModel.Instance.Navigate<LesProprietairesViewModel>(new LesProprietairesViewModel()));
        // Navigate only runs when the UI thread processes it, so the new view model is waited for
        // instead of being read at once.
        await appli.Attendre(() => Navigation.NavigationViewModel is LesProprietairesViewModel);
        var liste = (LesProprietairesViewModel)Navigation.NavigationViewModel;
        if (!ApplicationViewModel.Instance.IsLocal)
            await appli.Ui(() => { liste.Search.Nom = nom; liste.ClickSearchButtonCommand.Execute(null); });
        // The ?. covers a list that is still null before the first results arrive.
        await appli.Attendre(() => liste.ListeProprietaires?.Count > 0);
        return liste;
    }

    async Task<T> Ecran<T>() where T : class
    {
        // Fails the test through Attendre if no screen of type T becomes current within the
        // polling window.
        await appli.Attendre(() => Navigation.NavigationViewModel is T);
        return (T)Navigation.NavigationViewModel;
    }

    async Task Confirmer()
    {
        await appli.Attendre(() => appli.Fenetre.Pending != null);
        // First throws if the dialog has no "Confirmer" button, and that fails the test.
        await appli.Ui(() => appli.Fenetre.Pending.Buttons.First(b => b.Label == "Confirmer").Answer());
    }

    /// <summary>
    /// Zero means every local copy of contacts, meublés and visits has been removed; the cancel and
    /// sync tests wait for that.
    /// </summary>
    static int NbFichiersLocaux() => new LocalContactManager().GetListeOffLineContact().Count
        + new LocalMeubleManager().GetListeOffLineMeuble().Count + new LocalVisiteManager().GetListeOffLineVisite().Count;

    /// <summary>J12 from the owner row: the contact, its meublés and their visits go to the device store.</summary>
    async Task<LesProprietairesViewModel> ExtraireBernard()
    {
        // The search by name is expected to leave one row; Single throws on zero rows or on
        // several.
        var liste = await Prestataires("Bernard");
        await appli.Ui(() => liste.ListeProprietaires.Single().RecupererOffline.Execute(null));
        await Confirmer();
        // SingleOrDefault accepts an empty list while it refreshes. EstOfflineActif turning true
        // marks the end of the extraction.
        await appli.Attendre(() => liste.ListeProprietaires?.SingleOrDefault()?.EstOfflineActif == true);
        return liste;
    }

    [Fact]
    public async Task J10_Prestataire_cree_retrouve_modifie_puis_supprime()
    {
        // With the server address saved, the app opens on the login screen rather than on the
        // first-connection screen.
        await appli.Demarrer(serveurEnregistre: true);
        await Connecter();
        var liste = await Prestataires();
        await appli.Ui(() => liste.AjouterProprietaireCommand.Execute(null));
        var fiche = await Ecran<LesProprietairesDetailViewModel>();
        // All fields and the save go in one UI dispatch, so the save sees every value.
        // IsProprietaireChecked marks the new contact as an owner.
        await appli.Ui(() => { fiche.IsProprietaireChecked = true; fiche.Nom = "Garnier"; fiche.Prenom = "Julie"; fiche.EnregistrerCommand.Execute(null); });
        // The next navigation must not start before the save ends, which IsMajEnCours returning to
        // false shows.
        await appli.Attendre(() => fiche.IsMajEnCours == false);

        // Found again by a second search of the same list, then edited.
        liste = await Prestataires("Garnier");
        await appli.Ui(() => liste.ClickSearchButtonCommand.Execute(null));
        // Count == 1 expects the filter to leave only the contact that was just created.
        await appli.Attendre(() => liste.ListeProprietaires?.Count == 1);
        // The id is kept so the contact can be read back from the server API after the edit.
        var id = liste.ListeProprietaires[0].Id;
        await appli.Ui(() => liste.ListeProprietaires[0].ModifierContactCommand.Execute(null));
        fiche = await Ecran<LesProprietairesDetailViewModel>();
        // The name was typed in mixed case and comes back upper-cased after the save.
        Assert.Equal("GARNIER", fiche.Nom);
        await appli.Ui(() => { fiche.Email = "julie.garnier@mail.example"; fiche.EnregistrerCommand.Execute(null); });
        await appli.Attendre(() => fiche.IsMajEnCours == false);
        // Read straight from the server API, which shows the edit reached the server and did not
        // stay in the view model.
        Assert.Equal("julie.garnier@mail.example", (await new ApiContactManager().GetContact(id)).ContEmail);

        liste = await Prestataires("Garnier");
        await appli.Ui(() => liste.ListeProprietaires[0].SupprimerContactCommand.Execute(null));
        await Confirmer();
        await appli.Attendre(() => liste.ListeProprietaires.Count == 0);
        // Item2 of the API result holds the matching contacts; after the delete it must be empty.
        Assert.Empty((await new ApiContactManager().GetList(new() { Nom = "Garnier", PageSize = 10 })).Item2);
    }

    /// <summary>Back on the list, the last search is restored with its phone number and run again.</summary>
    [Fact]
    public async Task J10_Recherche_par_telephone_restauree_au_retour_sur_la_liste()
    {
        await appli.Demarrer(serveurEnregistre: true);
        await Connecter();
        // Navigates directly, without the Prestataires helper, because this search is by phone
        // number and not by name.
        await appli.Ui(() => ApplicationViewModel.Instance.Navigate<LesProprietairesViewModel>(new LesProprietairesViewModel()));
        var liste = await Ecran<LesProprietairesViewModel>();
        await appli.Ui(() => { liste.Search.NumeroTelephone = "06 11 22 33 44"; liste.ClickSearchButtonCommand.Execute(null); });
        await appli.Attendre(() => liste.ListeProprietaires?.Count > 0);

        // A second, brand-new list view model. Navigating to it is expected to restore the last
        // search and run it again without any click.
        var retour = new LesProprietairesViewModel();
        await appli.Ui(() => ApplicationViewModel.Instance.Navigate<LesProprietairesViewModel>(retour));
        // Waiting on both the current screen and its rows proves that the restored search actually
        // ran.
        await appli.Attendre(() => Navigation.NavigationViewModel == retour && retour.ListeProprietaires?.Count > 0);
        Assert.Equal("06 11 22 33 44", retour.Search.NumeroTelephone);
        Assert.Equal(Bernard, Assert.Single(retour.ListeProprietaires).Id);
    }

    [Fact]
    public async Task J12_Prestataire_recupere_en_mode_mobile_avec_ses_meubles_et_visites()
    {
        await appli.Demarrer(serveurEnregistre: true);
        await Connecter();
        await ExtraireBernard();

        // One contact on the device, with its provisional id equal to its server id.
        var contact = Assert.Single(new LocalContactManager().GetListeOffLineContact());
        Assert.Equal(Bernard, contact.ContactIDProvisoire);
        var meubles = new LocalMeubleManager().GetListeOffLineMeuble();
        Assert.NotEmpty(meubles);
        Assert.All(meubles, m => Assert.Equal(Bernard, m.ProprietaireIDProvisoire));
        // Each offline visit must belong to one of the meublés stored alongside it.
        Assert.All(new LocalVisiteManager().GetListeOffLineVisite(), v => Assert.Contains(meubles, m => m.MeubleIDProvisoire == v.MeubleIDProvisoire));
        // The server now flags the contact with ContExtraction.
        Assert.True((await new ApiContactManager().GetContact(Bernard)).ContExtraction);
    }

    /// <summary>From a meublé row: the meublé with its visits, and its owner alone (not the owner's other meublés).</summary>
    [Fact]
    public async Task J12_Meuble_recupere_avec_ses_visites_et_son_proprietaire_seul()
    {
        await appli.Demarrer(serveurEnregistre: true);
        await Connecter();
        await appli.Ui(() => ApplicationViewModel.Instance.Navigate<LesMeublesViewModel>(new LesMeublesViewModel()));
        var liste = await Ecran<LesMeublesViewModel>();
        // The search runs with no filter set and lists the meublés.
        await appli.Ui(() => liste.ClickSearchButtonCommand.Execute(null));
        await appli.Attendre(() => liste.ListeMeubles?.Any(x => x.DenominationCommerciale == "Studio Le Crêt") == true);
        await appli.Ui(() => liste.ListeMeubles.First(x => x.DenominationCommerciale == "Studio Le Crêt").RecupererOffline.Execute(null));
        await Confirmer();

        // An extraction from a meublé row also brings its owner, so one local contact marks the
        // end of the extraction.
        await appli.Attendre(() => new LocalContactManager().GetListeOffLineContact().Count == 1);
        var meuble = Assert.Single(new LocalMeubleManager().GetListeOffLineMeuble());
        Assert.Equal("Studio Le Crêt", meuble.MeubAdresse1);
        Assert.NotEmpty(new LocalVisiteManager().GetListeOffLineVisite(meuble.MeubleIDProvisoire));
        Assert.Equal(Bernard, Assert.Single(new LocalContactManager().GetListeOffLineContact()).ContactIDProvisoire);
        // The owner's other meublé keeps MeubExtraction false on the server, which shows the owner
        // came alone.
        Assert.False((await new ApiMeubleManager().GetListAvecContact(Bernard)).Single(m => m.MeubAdresse1 == "Chalet Les Gentianes").MeubExtraction);
    }

    [Fact]
    public async Task J13_Annulation_de_l_extraction_libere_le_serveur_et_vide_le_poste()
    {
        await appli.Demarrer(serveurEnregistre: true);
        await Connecter();
        var liste = await ExtraireBernard();
        await appli.Ui(() => liste.ListeProprietaires.Single().ModifierContactCommand.Execute(null));
        var fiche = await Ecran<LesProprietairesDetailViewModel>();
        // AnnulerExtractionActif is true on a contact that has been taken offline.
        Assert.True(fiche.AnnulerExtractionActif);

        await appli.Ui(() => fiche.AnnulerExtraction.Execute(false));
        await Confirmer();

        // Waits until contacts, meublés and visits are all gone from the device.
        await appli.Attendre(() => NbFichiersLocaux() == 0);
        Assert.False((await new ApiContactManager().GetContact(Bernard)).ContExtraction);
        // The extraction flags are cleared on the server for the contact and for each of its
        // meublés.
        Assert.All(await new ApiMeubleManager().GetListAvecContact(Bernard), m => Assert.False(m.MeubExtraction));
    }

    [Fact]
    public async Task J14_Travail_en_mode_mobile_puis_mise_a_jour_de_glam()
    {
        await appli.Demarrer(serveurEnregistre: true);
        await Connecter();
        await ExtraireBernard();

        // Mode mobile: the contact is edited and a meublé is created on the device.
        await appli.Ui(() => Navigation.SignOutCommand.Execute(null));
        // Waiting for the login screen lets Connecter start from it.
        await Ecran<IdentificationViewModel>();
        await Connecter(modeMobile: true);
        // In mobile mode no search runs; the list is expected to show only the extracted owner,
        // which the Single on the next line requires.
        var liste = await Prestataires();
        await appli.Ui(() => liste.ListeProprietaires.Single().ModifierContactCommand.Execute(null));
        var fiche = await Ecran<LesProprietairesDetailViewModel>();
        await appli.Ui(() => { fiche.Email = "louis.bernard@nouveau.example"; fiche.EnregistrerCommand.Execute(null); });
        await appli.Attendre(() => fiche.IsMajEnCours == false);
        Meuble nouveau = null;
        // Created through the local manager on the UI thread. Enregistrer's result is the saved
        // meublé, which carries its new id.
        await appli.Ui(() => nouveau = new LocalMeubleManager().Enregistrer(new Meuble { MeubAdresse1 = "Gîte hors ligne", ProprietaireID = Bernard, ProprietaireIDProvisoire = Bernard }).Result);
        // EstProvisoire tells an id made on the device from one given by the server.
        Assert.True(((Guid?)nouveau.MeubleIDProvisoire).EstProvisoire());

        // Back online: the owner row sends the contact, its meublés and their visits.
        await appli.Ui(() => Navigation.SignOutCommand.Execute(null));
        await Ecran<IdentificationViewModel>();
        await Connecter();
        liste = await Prestataires("Bernard");
        await appli.Ui(() => liste.ListeProprietaires.Single().SynchroniserOnline.Execute(null));
        await Confirmer();

        // The synchronisation ends when the device store is empty.
        await appli.Attendre(() => NbFichiersLocaux() == 0);
        var contact = await new ApiContactManager().GetContact(Bernard);
        Assert.Equal("louis.bernard@nouveau.example", contact.ContEmail);
        // The edit made offline reached the server, and the contact is no longer flagged as
        // extracted.
        Assert.False(contact.ContExtraction);
        var gite = Assert.Single(await new ApiMeubleManager().GetListAvecContact(Bernard), m => m.MeubAdresse1 == "Gîte hors ligne");
        // The meublé made offline now has a non-provisional id, so the server gave it its own id
        // during synchronisation.
        Assert.False(((Guid?)gite.MeubleID).EstProvisoire());
        Assert.False(gite.MeubExtraction);
    }

    /// <summary>Mode mobile, menu Établissements: a meublé created offline is deleted, unless it has an offline visit.</summary>
    [Fact]
    public async Task Meuble_cree_en_mode_mobile_supprime_sauf_avec_une_visite_locale()
    {
        await appli.Demarrer(serveurEnregistre: true);
        await Connecter();
        await appli.Ui(() => Navigation.SignOutCommand.Execute(null));
        await Ecran<IdentificationViewModel>();
        // The session is switched to mobile mode after an online login, before any local data is
        // written.
        await Connecter(modeMobile: true);
        await appli.Ui(() =>
        {
            new LocalMeubleManager().Enregistrer(new Meuble { MeubAdresse1 = "Gîte à supprimer", ProprietaireID = Bernard, ProprietaireIDProvisoire = Bernard }).Wait();
            // The second meublé gets a local visit, linked through its provisional id.
            var gite = new LocalMeubleManager().Enregistrer(new Meuble { MeubAdresse1 = "Gîte visité", ProprietaireID = Bernard, ProprietaireIDProvisoire = Bernard }).Result;
            new LocalVisiteManager().Enregistrer(new Visite { MeubleIDProvisoire = gite.MeubleIDProvisoire }).Wait();
        });
        await appli.Ui(() => ApplicationViewModel.Instance.Navigate<LesMeublesViewModel>(new LesMeublesViewModel()));
        var liste = await Ecran<LesMeublesViewModel>();
        // A list row's DenominationCommerciale shows the MeubAdresse1 given on creation.
        await appli.Attendre(() => liste.ListeMeubles?.Any(x => x.DenominationCommerciale == "Gîte visité") == true);

        await appli.Ui(() => liste.ListeMeubles.First(x => x.DenominationCommerciale == "Gîte visité").SupprimerMeubleCommand.Execute(null));
        await Confirmer();
        // The refusal appears as a toast, and the meublé with a visit is not deleted.
        await appli.Attendre(() => Navigation.ToastConfiguration?.Message == "Suppression impossible : il existe des visites rattachées à ce meublé en mode mobile");
        await appli.Ui(() => liste.ListeMeubles.First(x => x.DenominationCommerciale == "Gîte à supprimer").SupprimerMeubleCommand.Execute(null));
        await Confirmer();

        // The meublé without a visit leaves both the list and the device store, while the visited
        // one stays.
        await appli.Attendre(() => liste.ListeMeubles.All(x => x.DenominationCommerciale != "Gîte à supprimer"));
        Assert.DoesNotContain(new LocalMeubleManager().GetListeOffLineMeuble(), m => m.MeubAdresse1 == "Gîte à supprimer");
        Assert.Contains(liste.ListeMeubles, x => x.DenominationCommerciale == "Gîte visité");
    }
}
