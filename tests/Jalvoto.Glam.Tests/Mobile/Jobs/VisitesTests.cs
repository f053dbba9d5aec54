/*
 * Runs visit workflows: searching and deleting from the Visites list; filling in, saving and
 * reopening 2022-grid visits; saving, cancelling the extraction of, and naming the owner of a
 * bike-grid visit; reclassing and duplicating from a meublé; enum labels; and opening a printed
 * form. Connecter starts the app and logs in. Rechercher navigates to a new LesVisitesViewModel
 * and searches until rows arrive, and Ouvrir chains it with opening one visit by id. Each Ouvrir
 * therefore searches again and returns a new view model built from the server's data.
 */
using Jalvoto.Glam.Mobile.Core.Services.Manager;
using Jalvoto.Glam.Mobile.Core.ViewModels;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesMeubles;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesVisites;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Models.Extensions;
using Jalvoto.Glam.Tests.Mobile.Start;
using MvvmCross.Commands;

namespace Jalvoto.Glam.Tests.Mobile.Jobs;

/// <summary>
/// J11, J15, J18, J19: the visits of the 2022 grid, from the menu "Visites" and from a meublé, as the
/// user runs them against the server stand-in (seed visits 1: finished, 2: to do, 3: in progress).
/// </summary>
[Collection("Mobile")]
public class VisitesTests(AppliStart appli) : IClassFixture<AppliStart>, IDisposable
{
    public void Dispose() => appli.Arreter();

    async Task<BaseNavigationViewModel> Connecter()
    {
        await appli.Demarrer(serveurEnregistre: true);
        return await appli.Connecter();
    }

    async Task<LesVisitesViewModel> Rechercher(BaseNavigationViewModel navigation)
    {
        // A new instance is passed on each call, so every search starts from an empty list.
        await appli.Ui(() => ApplicationViewModel.Instance.Navigate<LesVisitesViewModel>(new LesVisitesViewModel()));
        await appli.Attendre(() => navigation.NavigationViewModel is LesVisitesViewModel);
        var liste = (LesVisitesViewModel)navigation.NavigationViewModel;
        await appli.Ui(() => liste.ClickSearchButtonCommand.Execute(null));
        // ListeVisites is null until the first search answers, hence ?.
        await appli.Attendre(() => liste.ListeVisites?.Count > 0);
        return liste;
    }

    /// <summary>
    /// Example: Visite(3) gives 0f000000-0000-4000-8000-000000000003. The last group is eleven
    /// zeros followed by n, so only 0 to 9 make a valid twelve-digit group, and Visite(10) would
    /// throw FormatException.
    /// </summary>
    static Guid Visite(int n) => new($"0f000000-0000-4000-8000-00000000000{n}");

    async Task<ResultatVisite2022ViewModel> Ouvrir(BaseNavigationViewModel navigation, int n)
    {
        var liste = await Rechercher(navigation);
        await appli.Ui(() => liste.ListeVisites.First(v => v.VisiteId == Visite(n)).NavigateVisiteCommand.Execute(null));
        await appli.Attendre(() => navigation.NavigationViewModel is ResultatVisite2022ViewModel);
        return (ResultatVisite2022ViewModel)navigation.NavigationViewModel;
    }

    [Fact]
    public async Task J11_RechercheOuvreEtSupprimeUneVisite()
    {
        var navigation = await Connecter();
        var visite = await Ouvrir(navigation, 2);
        // Assert.Single with the predicate also checks that visit 2 appears exactly once in the
        // new search, in the "A faire" state.
        Assert.Equal("A faire", Assert.Single((await Rechercher(navigation)).ListeVisites, v => v.VisiteId == Visite(2)).Etat);

        // Rechercher left the list as the current page, so the list is taken from the navigation.
        var liste = (LesVisitesViewModel)navigation.NavigationViewModel;
        await appli.Ui(() => liste.ListeVisites.First(v => v.VisiteId == Visite(2)).SupprimerVisiteCommand.Execute(null));
        await appli.Attendre(() => appli.Fenetre.Pending != null);
        await appli.Ui(() => appli.Fenetre.Pending.Buttons.First(b => b.Label == "Confirmer").Answer());
        // Count > 0 stops the check from passing on a list that is momentarily empty while it
        // reloads.
        await appli.Attendre(() => liste.ListeVisites.Count > 0 && liste.ListeVisites.All(v => v.VisiteId != Visite(2)));
    }

    [Fact]
    public async Task J15_VisiteEnCours_SeCalculeEtSEnregistre()
    {
        var navigation = await Connecter();
        var visite = await Ouvrir(navigation, 3);
        Assert.Equal(3, visite.Pieces.Count);
        // The first yes/no criterion found across the equipment chapters.
        var equipement = visite.ListeChapitresEquipements.SelectMany(c => c.ListeCriteres).OfType<CritereOuiNonViewModel>().First();
        await appli.Ui(() =>
        {
            visite.QGen_Capacites.ResultatAsString = "3";
            equipement.MiseAJourValeurCommand.Execute(true);
            // Sets the capacity, ticks the criterion and picks the classement whose value is 1,
            // all in one Ui call before the checks below.
            visite.SuiviAdmin_ClassementEnCoursSelectionne = visite.SuiviAdmin_LesClassements.First(c => c.Value == 1);
        });
        // Séjour 19.5 m² + coin cuisine 3 m² for 3 persons: the engine gives the reference surface.
        Assert.True(visite.SurfaceReference > 0);
        // The criterion's stored result has followed the command.
        Assert.True(visite.GetInfoCritere(equipement.Numero).Resultat);

        await appli.Ui(() => visite.EnregistrerCommand.Execute(null));
        await appli.Attendre(() => !visite.IsMajEnCours);
        // Reopening searches again and builds a new view model, so the values below come from the
        // saved visit.
        var rouverte = await Ouvrir(navigation, 3);
        Assert.True(rouverte.GetInfoCritere(equipement.Numero).Resultat);
        Assert.Equal("3", rouverte.QGen_Capacites.ResultatAsString);
    }

    /// <summary>Seed visit 6 is on the bike grid: without a visit date it is not saved, and the server keeps its date.</summary>
    [Fact]
    public async Task J15_UneVisiteVeloSansDateNEstPasEnregistree()
    {
        var navigation = await Connecter();
        var liste = await Rechercher(navigation);
        await appli.Ui(() => liste.ListeVisites.First(v => v.VisiteId == Visite(6)).NavigateVisiteCommand.Execute(null));
        await appli.Attendre(() => navigation.NavigationViewModel is ResultatVeloViewModel);
        var velo = (ResultatVeloViewModel)navigation.NavigationViewModel;
        Task<bool> enregistrement = null;
        await appli.Ui(() =>
        {
            velo.DateVisite = "";
            // SaveBusiness is called directly so its boolean result can be read. The task is
            // captured inside Ui and waited on by polling IsCompleted.
            enregistrement = velo.SaveBusiness();
        });
        await appli.Attendre(() => enregistrement.IsCompleted);

        Assert.False(enregistrement.Result);
        // The server still holds the visit's original date, so the refused save sent nothing.
        Assert.Equal(new DateTime(2026, 12, 15, 9, 0, 0), (await new ApiVisiteManager().GetVisite(Visite(6))).VisiDate);
    }

    /// <summary>The technician takes bike visit 6 offline, then declines cancelling it: the visit stays extracted, here and on the server.</summary>
    [Fact]
    public async Task J15_UneVisiteVeloResteExtraiteSiLAnnulationEstRefusee()
    {
        await appli.Demarrer(serveurEnregistre: true);
        // Logs in with the technician's account instead of the fixture's default one.
        var navigation = await appli.Connecter("technicien@glam.example", "Visite#2024");
        var liste = await Rechercher(navigation);
        await appli.Ui(() => liste.ListeVisites.First(v => v.VisiteId == Visite(6)).RecupererOffline.Execute(null));
        // The extraction is done once the row reports EstOfflineActif.
        await appli.Attendre(() => liste.ListeVisites.First(v => v.VisiteId == Visite(6)).EstOfflineActif);
        await appli.Ui(() => liste.ListeVisites.First(v => v.VisiteId == Visite(6)).NavigateVisiteCommand.Execute(null));
        await appli.Attendre(() => navigation.NavigationViewModel is ResultatVeloViewModel);
        var velo = (ResultatVeloViewModel)navigation.NavigationViewModel;
        Assert.True(velo.AnnulerExtractionActif);

        Task annulation = null;
        // The cast to MvxAsyncCommand<bool> gives ExecuteAsync, which returns a task to wait on,
        // and passes false as the parameter.
        await appli.Ui(() => annulation = ((MvxAsyncCommand<bool>)velo.AnnulerExtraction).ExecuteAsync(false));
        await appli.Attendre(() => appli.Fenetre.Pending != null);
        // "Annuler" declines the cancellation.
        await appli.Ui(() => appli.Fenetre.Pending.Buttons.First(b => b.Label == "Annuler").Answer());
        await appli.Attendre(() => annulation.IsCompleted);

        Assert.True(velo.EstOffline);
        Assert.True(velo.AnnulerExtractionActif);
        // The server still marks the visit as extracted.
        Assert.True((await new ApiVisiteManager().GetVisite(Visite(6))).VisiExtraction);
    }

    /// <summary>The owner of the meublé of bike visit 6 becomes a company known only by its trade name: the visit shows that name.</summary>
    [Fact]
    public async Task J15_UneVisiteVeloNommeLeProprietaireParSaRaisonSociale()
    {
        var navigation = await Connecter();
        var proprietaire = await new ApiContactManager().GetContact(new Guid("0d000000-0000-4000-8000-000000000002"));
        proprietaire.ContRaisonSociale = "SCI Le Pâquier";
        // The owner is left with only a company name, and both name fields are set to null before
        // saving.
        proprietaire.ContNom = proprietaire.ContPrenom = null;
        await new ApiContactManager().Enregistrer(proprietaire);
        var liste = await Rechercher(navigation);
        await appli.Ui(() => liste.ListeVisites.First(v => v.VisiteId == Visite(6)).NavigateVisiteCommand.Execute(null));
        await appli.Attendre(() => navigation.NavigationViewModel is ResultatVeloViewModel);
        Assert.Equal("SCI Le Pâquier", ((ResultatVeloViewModel)navigation.NavigationViewModel).NomProprietaire);
    }

    [Fact]
    public async Task J15_LeSejourAvecCouchageEstLaPieceAvecLits()
    {
        var navigation = await Connecter();
        // The séjour with sleeping space is expected to be a room with beds.
        var sejour = (PieceViewModel)(await Ouvrir(navigation, 3)).Pieces.First(p => p.Type == eTypePiece.SejourAvecCouchage);
        Assert.True(sejour.PieceACouchage);
        await appli.Ui(() => sejour.TypePieceSelectionne = sejour.ListeTypePieces.First(t => t.Value == eTypePiece.Sejour));
        // Switching the room to a plain séjour brings its bed count to zero.
        Assert.Equal(0, sejour.NbCouchages);
    }

    [Fact]
    public async Task J18_ReclasseEtDupliqueUneVisite()
    {
        var navigation = await Connecter();
        await appli.Ui(() => ApplicationViewModel.Instance.Navigate<LesMeublesViewModel>(new LesMeublesViewModel()));
        await appli.Attendre(() => navigation.NavigationViewModel is LesMeublesViewModel);
        var meubles = (LesMeublesViewModel)navigation.NavigationViewModel;
        await appli.Ui(() => meubles.ClickSearchButtonCommand.Execute(null));
        await appli.Attendre(() => meubles.ListeMeubles?.Any(x => x.DenominationCommerciale == "Chalet Les Gentianes") == true);
        await appli.Ui(() => meubles.ListeMeubles.First(x => x.DenominationCommerciale == "Chalet Les Gentianes").ModifierMeubleCommand.Execute(null));
        await appli.Attendre(() => navigation.NavigationViewModel is LesMeublesDetailViewModel);
        var meuble = (LesMeublesDetailViewModel)navigation.NavigationViewModel;
        // Both the meublé's visits and its duplicable visits load asynchronously, and both must be
        // present before counting.
        await appli.Attendre(() => meuble.ListeVisites?.Count > 0 && meuble.ListeVisitesDuplicables?.Count > 0);
        // Visits are shown in groups, so the count adds up every group's list.
        int avant = meuble.ListeVisites.Sum(g => g.ListeVisites.Count);

        await appli.Ui(() => meuble.ReclasserVisiteCommand.Execute(null));
        // Reclassing adds exactly one visit.
        await appli.Attendre(() => meuble.ListeVisites?.Sum(g => g.ListeVisites.Count) == avant + 1);
        await appli.Ui(() => meuble.ListeVisitesDuplicables.SelectMany(g => g.ListeVisites).First(v => v.Id == Visite(3)).DuppliquerVisiteCommand.Execute(null));
        await appli.Attendre(() => appli.Fenetre.Pending != null);
        await appli.Ui(() => appli.Fenetre.Pending.Buttons.First(b => b.Label == "Confirmer").Answer());
        // Duplicating visit 3 after confirmation adds a second visit.
        await appli.Attendre(() => meuble.ListeVisites?.Sum(g => g.ListeVisites.Count) == avant + 2);

        // The reclassified visit (to do, on the 2022 grid) opens with the rooms of the one it comes from.
        var nouvelle = meuble.ListeVisites.SelectMany(g => g.ListeVisites).First(v => v.ClassementDemande == "3*" && v.Classement == "");
        await appli.Ui(() => nouvelle.ModifierVisiteCommand.Execute(null));
        await appli.Attendre(() => navigation.NavigationViewModel is ResultatVisite2022ViewModel);
        // The reclassed visit opens with three rooms.
        Assert.Equal(3, ((ResultatVisite2022ViewModel)navigation.NavigationViewModel).Pieces.Count);
    }

    /// <summary>The lists (rooms, visit states) show the label of the value, whichever alias names it.</summary>
    [Theory]
    [InlineData(eTypePiece.Cuisine, "Séjour / Salon / Salle à manger")]
    [InlineData(eTypePiece.COINCUISINE, "Cuisine/coin cuisine")]
    [InlineData(eStatutVisite.Termine, "Terminé")]
    [InlineData(eTypePiece.CatCHR_1, "Chambre double (1 salle de bain)")]
    public void LibelleDUneValeur_EstCeluiDeSonPremierNom(Enum valeur, string libelle) => Assert.Equal(libelle, valeur.ToDisplayNameString());

    [Fact]
    public async Task J19_UneEditionOuvreLeDocumentDuServeur()
    {
        var navigation = await Connecter();
        var visite = await Ouvrir(navigation, 1);
        var sortie = new StringWriter();
        var console = Console.Out;
        // The app writes the address it opens to the console. Console output is redirected to
        // capture it and is restored in finally, even if the wait fails.
        Console.SetOut(sortie);
        try
        {
            await appli.Ui(() => visite.EditerGrilleControle.Execute(null));
            await appli.Attendre(() => sortie.ToString().Contains("/api/Document/GrilleControle/"));
        }
        finally { Console.SetOut(console); }

        // Keeps the text after "ouverture : ": for "... ouverture : X\n", Split and Trim give X.
        var adresse = sortie.ToString().Split("ouverture : ")[1].Trim();
        Assert.Equal($"{appli.Serveur}/api/Document/GrilleControle/{Visite(1)}", adresse);
        using var client = new HttpClient();
        // Downloads the document at that address and checks it contains the visit's expected
        // reference.
        Assert.Contains("ARV-2026-0001", await client.GetStringAsync(adresse));
    }
}
