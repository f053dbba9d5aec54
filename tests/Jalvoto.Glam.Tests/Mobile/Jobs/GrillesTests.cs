/*
 * Opens visit grids from a meublé through the AppliStart fixture and checks how they fill in,
 * compute and save. OuvrirMeuble logs in, searches the meublés, opens one by its commercial name
 * and waits for its owner to be set. Each test then reaches a CHR, 2011 or Accueil Vélo visit
 * screen. It either touches criteria through their commands and reads the saved visit back from
 * the server with Relire, or checks the computed result on the view model.
 */
using System.ComponentModel;
using System.Windows.Input;
using Jalvoto.Glam.Mobile.Core.Services.Implementations;
using Jalvoto.Glam.Mobile.Core.ViewModels;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesMeubles;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesVisites;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Tests.Mobile.Start;

namespace Jalvoto.Glam.Tests.Mobile.Jobs;

/// <summary>
/// J17: the CHR, Accueil Vélo and 2011 grids, opened from a meublé as the user does.
/// </summary>
[Collection("Mobile")]
public class GrillesTests(AppliStart appli) : IClassFixture<AppliStart>, IDisposable
{
    public void Dispose() => appli.Arreter();

    /// <summary>A touch on a control bound to the named command, with the XAML's CommandParameter.</summary>
    static void Toucher(object vm, string commande, object parametre) =>
        ((ICommand)vm.GetType().GetProperty(commande).GetValue(vm)).Execute(parametre);

    /// <summary>The visit's data as the server stores it, once the save has reached it.</summary>
    static async Task<string> Relire(Guid visiteId, string attendu)
    {
        string donnees = null;
        // Polls up to 50 times, 100 ms apart (about 5 seconds), until VisiDonnees contains the
        // expected text. It returns the last value read, which may be null or lack the text, and
        // the caller's Assert.Contains then fails.
        for (int i = 0; i < 50 && donnees?.Contains(attendu) != true; i++, await Task.Delay(100))
            donnees = (await new ApiVisiteService().ApiGet(visiteId.ToString())).VisiDonnees;
        return donnees;
    }

    BaseNavigationViewModel Navigation => ApplicationViewModel.Instance.BaseNavigationViewModel;

    async Task<LesMeublesDetailViewModel> OuvrirMeuble(string denomination)
    {
        await appli.Demarrer(serveurEnregistre: true);
        await appli.Connecter();
        await appli.Ui(() => ApplicationViewModel.Instance.Navigate<LesMeublesViewModel>(new LesMeublesViewModel()));
        await appli.Attendre(() => Navigation.NavigationViewModel is LesMeublesViewModel);
        var liste = (LesMeublesViewModel)Navigation.NavigationViewModel;
        await appli.Ui(() => liste.ClickSearchButtonCommand.Execute(null));
        // The list is searched first; the wait lasts until a meublé with that name is listed.
        await appli.Attendre(() => liste.ListeMeubles?.Any(x => x.DenominationCommerciale == denomination) == true);
        await appli.Ui(() => liste.ListeMeubles.First(x => x.DenominationCommerciale == denomination).ModifierMeubleCommand.Execute(null));
        // IsRequiredProprietaireSet is used as the sign that the meublé screen has finished
        // loading.
        await appli.Attendre(() => Navigation.NavigationViewModel is LesMeublesDetailViewModel d && d.IsRequiredProprietaireSet);
        return (LesMeublesDetailViewModel)Navigation.NavigationViewModel;
    }

    [Fact]
    public async Task VisiteCHR_SeCreeDepuisLeMeubleSeRemplitEtSEnregistre()
    {
        var meuble = await OuvrirMeuble("Studio Le Crêt");
        // The chambre d'hôte type is checked before the visit is added. The next wait expects a
        // dialog offering "Grille CHR".
        await appli.Ui(() => { meuble.IsTypeChambreHoteChecked = true; meuble.AjouterVisiteCommand.Execute(null); });
        await appli.Attendre(() => appli.Fenetre.Pending?.Buttons.Any(b => b.Label == "Grille CHR") == true);
        await appli.Ui(() => appli.Fenetre.Pending.Buttons.First(b => b.Label == "Grille CHR").Answer());
        // A non-null Versions marks the grid screen as loaded.
        await appli.Attendre(() => Navigation.NavigationViewModel is ResultatVisiteCHRViewModel { Versions: not null });
        var chr = (ResultatVisiteCHRViewModel)Navigation.NavigationViewModel;

        await appli.Ui(() => chr.GeneraliteAjoutPieceCommand.Execute(null));
        // Single asserts that the add produced exactly one room.
        var piece = (PieceViewModel)chr.Pieces.Single();
        // A room category (here a suite) is a bedroom: it keeps its beds and gets the bedroom criteria.
        await appli.Ui(() =>
        {
            piece.NbCouchageSelectionne = piece.ListeNbCouchage.First(n => n.Value == 4);
            piece.TypePieceCHRSelectionne = piece.ListeTypePiecesCHR.First(t => t.Value == eTypePiece.Suite2Chambres1SalleDeBain);
        });
        Assert.Equal(4, piece.NbCouchages);
        // After the category change the grid lists criterion 6, and the room shows three chapters.
        Assert.Contains(chr.GrilleDeControle_LesCriteres, c => c.Numero == 6);
        Assert.Equal(3, piece.ListeChapitres.Count);
        var critere = piece.ListeChapitres[0].ListeCriteres.First(c => c.Numero == 6);
        // "True" is passed as a string, matching the CommandParameter the view supplies.
        await appli.Ui(() => { Toucher(critere, "MiseAJourValeurCommand", "True"); chr.EnregistrerCommand.Execute(null); });
        // A non-empty VisiteID shows the save has reached the server and assigned the visit its
        // id.
        await appli.Attendre(() => chr.LaVisite.VisiteID != Guid.Empty);

        // The stored data must record criterion 6 as the text Id="6" Resultat="true".
        Assert.Contains("Id=\"6\" Resultat=\"true\"", await Relire(chr.LaVisite.VisiteID, "Id=\"6\""));
    }

    [Fact]
    public async Task Visite2011_SOuvreDepuisLeMeubleEtCalculeSonResultat()
    {
        var meuble = await OuvrirMeuble("Appartement Le Pâquier");
        // Visits are grouped, so they are flattened before looking for a 2011 grid.
        await appli.Attendre(() => meuble.ListeVisites.SelectMany(g => g.ListeVisites).Any(v => v.Grille == eGrilleVisite.Classement2011));
        await appli.Ui(() => meuble.ListeVisites.SelectMany(g => g.ListeVisites).First(v => v.Grille == eGrilleVisite.Classement2011).ModifierVisiteCommand.Execute(null));
        await appli.Attendre(() => Navigation.NavigationViewModel is ResultatVisiteViewModel { Versions: not null });
        var visite = (ResultatVisiteViewModel)Navigation.NavigationViewModel;

        var annonces = new List<string>();
        ((INotifyPropertyChanged)visite).PropertyChanged += (s, e) => annonces.Add(e.PropertyName);
        await appli.Ui(() => visite.ResultatClickCommand.Execute(null));

        // The grid is consulted only (EstModifiable is false); its result is computed for the
        // requested category and announced to the view.
        Assert.Contains(nameof(visite.Resultat), annonces);
        // The 2011 result is computed for category 2, has mandatory points above zero and gives
        // the opinion "Défavorable".
        Assert.Equal(2, visite.Resultat.Grille.Categorie);
        Assert.True(visite.Resultat.Grille.A_PointsObligatoiresMeuble > 0);
        Assert.Equal("Défavorable", visite.Resultat.Grille.AvisOrganisme);
    }

    [Fact]
    public async Task VisiteVelo_SOuvreDepuisLeMeubleSeRemplitEtSEnregistre()
    {
        var meuble = await OuvrirMeuble("Appartement Le Pâquier");
        await appli.Attendre(() => meuble.ListeVisites.SelectMany(g => g.ListeVisites).Any(v => v.Grille == eGrilleVisite.GrilleAccueilVeloHebergements));
        await appli.Ui(() => meuble.ListeVisites.SelectMany(g => g.ListeVisites).First(v => v.Grille == eGrilleVisite.GrilleAccueilVeloHebergements).ModifierVisiteCommand.Execute(null));
        await appli.Attendre(() => Navigation.NavigationViewModel is ResultatVeloViewModel { Versions: not null });
        var velo = (ResultatVeloViewModel)Navigation.NavigationViewModel;
        // Criterion 1 is already true in the opened visit, before any touch.
        Assert.True(velo.GetInfoCritere(1, "").Resultat == true);

        var socle = velo.ListeChapitresGeneralites.SelectMany(c => c.ListeCriteres).First(c => c.Numero == 2);
        await appli.Ui(() => { Toucher(socle, "MiseAJourValeurCommand", "True"); velo.EnregistrerCommand.Execute(null); });
        // The save is not awaited here; Relire's polling waits for the data to reach the server.
        Assert.Contains("Id=\"2\" Resultat=\"true\"", await Relire(velo.LaVisite.VisiteID, "Id=\"2\""));
    }
}
