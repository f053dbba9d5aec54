/*
 * Drives the admin screens of the mobile app through the AppliStart fixture. Each test starts the
 * app against the recorded server, logs in, reaches one view model through Ouvrir, and then works
 * it through its commands or, in the communes search, through the rendered text screen. Commands
 * and property changes run inside appli.Ui, and every check on their effect polls with
 * appli.Attendre, because saves and navigation finish asynchronously. Repondre presses a labelled
 * button on the pending dialog, and Dispose stops the app so the next test can call Demarrer
 * again.
 */
using Jalvoto.Glam.Mobile.Core.Services.Implementations;
using Jalvoto.Glam.Mobile.Core.ViewModels;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.GestionCommunes;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesCommunes;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesGrillesTarifaires;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesProduits;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesProduitsBoutique;
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Tests.Mobile.Start;
using MauiHost;

namespace Jalvoto.Glam.Tests.Mobile.Jobs;

/// <summary>
/// J34–J39 (menu Admin, and the supervisors' footer menu): communes, gestion des communes, pays,
/// produits, produits boutique, grilles tarifaires, against the server stand-in.
/// </summary>
[Collection("Mobile")]
public class Admin2Tests(AppliStart appli) : IClassFixture<AppliStart>, IDisposable
{
    /// <summary>
    /// xUnit builds one instance of this class per test, so this runs after every test and stops
    /// the shared fixture's app.
    /// </summary>
    public void Dispose() => appli.Arreter();

    /// <summary>
    /// Read on each use rather than stored, so it always follows the BaseNavigationViewModel that
    /// the application instance currently holds.
    /// </summary>
    static BaseNavigationViewModel Navigation => ApplicationViewModel.Instance.BaseNavigationViewModel;

    /// <summary>
    /// Starts the app, logs in with the given account, opens screen T and returns its view model.
    /// GestionCommunesViewModel is not reached through Navigate&lt;T&gt;: it is opened from the
    /// first entry of the version menu, and every other T goes through Navigate&lt;T&gt;.
    /// </summary>
    async Task<T> Ouvrir<T>(string email = AppliStart.Email, string motDePasse = AppliStart.MotDePasse) where T : class, IBaseViewModel, MvvmCross.ViewModels.IMvxViewModel, new()
    {
        await appli.Demarrer(serveurEnregistre: true);
        await appli.Connecter(email, motDePasse);
        if (typeof(T) == typeof(GestionCommunesViewModel))
            await appli.Ui(() => { Navigation.OuvrirMenuVersionCommand.Execute(null); Navigation.ListeMenuVersion[0].ClickCommand.Execute(null); });
        else
            await appli.Ui(() => ApplicationViewModel.Instance.Navigate<T>());
        // Navigation completes later, so the cast below is made only after the current view model
        // has become a T; an earlier cast could throw InvalidCastException.
        await appli.Attendre(() => Navigation.NavigationViewModel is T);
        return (T)Navigation.NavigationViewModel;
    }

    async Task Repondre(string bouton)
    {
        // Waits for a dialog that actually offers this label, not just any dialog, so First on the
        // next line always finds the button.
        await appli.Attendre(() => appli.Fenetre.Pending?.Buttons.Any(b => b.Label == bouton) == true);
        await appli.Ui(() => appli.Fenetre.Pending.Buttons.First(b => b.Label == bouton).Answer());
    }

    [Fact]
    public async Task Communes_RechercheParCodePostalSaisiAjouteEtSupprime()
    {
        var vm = await Ouvrir<LesCommunesViewModel>();
        // The postal code is typed into the screen's field, as the user does.
        var ecran = new TextScreen(appli.Fenetre);
        // The field is located by its label in the rendered text, so the screen must have rendered
        // that label before it is searched.
        await appli.Attendre(() => ecran.Render().Contains("Code Postal (5 caract.)"));
        await appli.Ui(() =>
        {
            // Example: if the line after the label trims to "12 ...", splitting on spaces gives
            // "12" and Type writes 74000 into element 12.
            var lignes = ecran.Render().Split('\n');
            var n = Array.FindIndex(lignes, l => l.Contains("Code Postal (5 caract.)"));
            ecran.Type(int.Parse(lignes[n + 1].Trim().Split(' ')[0]), "74000");
        });
        // Typing the postal code starts the search, which is done once Annecy appears in the list.
        await appli.Attendre(() => vm.ListeLesCommunes.Any(x => x.Libelle == "Annecy"));

        // The added row is not saved yet, which shows as CanDelete false; the next step edits
        // Last(), the row just added.
        await appli.Ui(() => vm.AjouterCommuneCommand.Execute(null));
        await appli.Attendre(() => vm.ListeLesCommunes.Any(x => !x.CanDelete));
        await appli.Ui(() => { var r = vm.ListeLesCommunes.Last(); r.CodeInsee = "74999"; r.Libelle = "Testville"; r.EnregistrerCommand.Execute(null); });
        // The save is complete when the row carrying the new INSEE code reports CanDelete true.
        await appli.Attendre(() => vm.ListeLesCommunes.Any(x => x.CodeInsee == "74999" && x.CanDelete));

        await appli.Ui(() => vm.ListeLesCommunes.First(x => x.CodeInsee == "74999").SupprimerCommand.Execute(null));
        // After the delete the list is back to a single row, which is only the case if the 74000
        // search returned Annecy alone.
        await appli.Attendre(() => vm.ListeLesCommunes.Count == 1);
    }

    [Fact]
    public async Task GestionCommunes_ImportDuDepartementAjouteEtMetAJour()
    {
        // Logs in with a second account instead of the fixture's default one.
        var vm = await Ouvrir<GestionCommunesViewModel>("superviseur@editeur.example", "Superviseur#2024");
        await appli.Ui(() => vm.OuvrirImportCommand.Execute(null));
        await appli.Attendre(() => vm.ListeDepartements.Count == 2);
        await appli.Ui(() => vm.DepartementSelectionne = vm.ListeDepartements.First(d => d.Code == "74"));
        // Choosing department 74 builds the change list. The next assertion compares the sequence
        // in order: one update first, then one addition.
        await appli.Attendre(() => vm.ListeModifications.Count == 2);
        Assert.Equal([eTypeModificationCommune.MiseAJour, eTypeModificationCommune.Ajout], vm.ListeModifications.Select(x => x.Modification.Type));

        await appli.Ui(() => vm.ToutSelectionner = true);
        await appli.Ui(() => vm.AppliquerImportCommand.Execute(null));
        await Repondre("Appliquer");
        // Applying only runs after the confirmation dialog has been answered with "Appliquer".
        await appli.Attendre(() => vm.ListeCommunes.Count == 5);
        // The update has added a postal code to the existing commune 74010, and the addition has
        // created 74275.
        Assert.Contains("74960", vm.ListeCommunes.First(x => x.CodeInsee == "74010").CodesPostaux);
        Assert.Contains(vm.ListeCommunes, x => x.CodeInsee == "74275");
    }

    /// <summary>
    /// Each row pairs an invalid input with the exact message the save must show: a four-character
    /// INSEE code, an INSEE code that already exists, and a name made of a single space.
    /// </summary>
    [Theory]
    [InlineData("7401", "Essai", "Le code INSEE doit compter 5 caractères.")]
    [InlineData("74010", "Annecy", "La commune 74010 existe déjà.")]
    [InlineData("74998", " ", "Le nom est obligatoire.")]
    public async Task GestionCommunes_CreationRefuseeResteEnCreation(string codeInsee, string nom, string message)
    {
        var vm = await Ouvrir<GestionCommunesViewModel>("superviseur@editeur.example", "Superviseur#2024");
        await appli.Ui(() => vm.AjouterCommuneCommand.Execute(null));
        await appli.Attendre(() => Navigation.NavigationViewModel is GestionCommunesDetailViewModel);
        var fiche = (GestionCommunesDetailViewModel)Navigation.NavigationViewModel;
        await appli.Ui(() => { fiche.CodeInsee = codeInsee; fiche.Nom = nom; fiche.EnregistrerCommand.Execute(null); });

        // The refusal is shown as a dialog with this title. EnCreation still being true shows that
        // the failed save left the page in creation mode.
        await appli.Attendre(() => appli.Fenetre.Pending?.Title == "Enregistrement impossible");
        Assert.Equal(message, appli.Fenetre.Pending.Message);
        Assert.True(fiche.EnCreation);
    }

    [Fact]
    public async Task Pays_MasquerUnPaysEstEnregistre()
    {
        var vm = await Ouvrir<LesPaysViewModel>();
        await appli.Attendre(() => vm.ListePays?.Count > 0);
        await appli.Ui(() => { var pays = vm.ListePays.First(x => x.Code == "DE"); pays.Visible = false; pays.EnregistrerThesaurusCommand.Execute(null); });
        // HasChanged turning false marks the row's save as finished.
        await appli.Attendre(() => !vm.ListePays.First(x => x.Code == "DE").HasChanged);

        // The list is read again from the server: the new rows, once they are in, have DE hidden.
        var avant = vm.ListePays;
        await appli.Ui(() => vm.LoadPays());
        // LoadPays replaces the list object, so the wait first checks for a new reference.
        // Checking Visible alone would pass on the old rows, which already have DE hidden.
        await appli.Attendre(() => vm.ListePays != avant && !vm.ListePays.First(x => x.Code == "DE").Visible);
    }

    [Fact]
    public async Task Produits_CreeModifieEtSupprime()
    {
        var vm = await Ouvrir<LesProduitsViewModel>();
        // The recorded data holds three products before the test adds one.
        await appli.Attendre(() => vm.ListeProduits?.Count == 3);
        await appli.Ui(() => vm.AjouterProduitCommand.Execute(null));
        await appli.Attendre(() => Navigation.NavigationViewModel is LesProduitsDetailViewModel);
        var fiche = (LesProduitsDetailViewModel)Navigation.NavigationViewModel;
        // MontantTTC is set as text, the way the entry field supplies it.
        await appli.Ui(() => { fiche.Reference = "TST"; fiche.Libelle = "Produit test"; fiche.MontantTTC = "60"; fiche.EnregistrerCommand.Execute(null); });
        // Going back reloads the product list, so the new reference shows up only after the
        // return.
        await appli.Ui(() => ApplicationViewModel.Instance.NavigateBack());
        await appli.Attendre(() => vm.ListeProduits.Any(x => x.Reference == "TST"));

        await appli.Ui(() => vm.ListeProduits.First(x => x.Reference == "TST").SupprimerProduitCommand.Execute(null));
        // Deleting the test product brings the count back to the original three.
        await appli.Attendre(() => vm.ListeProduits.Count == 3);
    }

    [Fact]
    public async Task ProduitsBoutique_AjouteEnregistreEtSupprimeUnType()
    {
        var vm = await Ouvrir<LesProduitsBoutiqueViewModel>();
        await appli.Attendre(() => vm.ListeProduitsBoutique?.Count == 2);
        await appli.Ui(() => vm.AjouterProduitBoutiqueCommand.Execute(null));
        // The added type is the last row, and it must be named before it can be saved.
        await appli.Ui(() => { var t = vm.ListeProduitsBoutique.Last(); t.TypeProduitTypeLibelle = "Boutique"; t.EnregistrerTypeProduitCommand.Execute(null); });
        await appli.Attendre(() => vm.ListeProduitsBoutique.Count == 3 && vm.ListeProduitsBoutique.All(x => !x.HasChanged));
        // Example: with two existing types, the saved one takes Ordre 3, one past the current
        // count.
        Assert.Equal(3, vm.ListeProduitsBoutique.First(x => x.TypeProduitTypeLibelle == "Boutique").Ordre);

        await appli.Ui(() => vm.ListeProduitsBoutique.Last().SupprimerTypeProduitCommand.Execute(null));
        // The delete only runs after confirmation.
        await Repondre("Confirmer");
        await appli.Attendre(() => vm.ListeProduitsBoutique.Count == 2);
    }

    [Fact]
    public async Task GrillesTarifaires_CreeUneGrilleAvecUneLigneVisibleAuRetour()
    {
        var vm = await Ouvrir<LesGrillesTarifairesViewModel>();
        await appli.Attendre(() => vm.ListeGrillesTarifaires?.Count == 1);
        await appli.Ui(() => vm.AjouterGrillesTarifaireCommand.Execute(null));
        await appli.Attendre(() => Navigation.NavigationViewModel is LesGrillesTarifairesDetailViewModel);
        var fiche = (LesGrillesTarifairesDetailViewModel)Navigation.NavigationViewModel;
        // The product list loads asynchronously; it must be present before the line below indexes
        // ListeProduits[0].
        await appli.Attendre(() => fiche.ListeProduits != null);
        await appli.Ui(() => { fiche.Libelle = "Tarif test"; fiche.AjouterLigneGrilleTarifaireCommand.Execute(null); });
        await appli.Attendre(() => fiche.ListeLigneGrilleTarifaire.Count == 1);
        // The line's id as it stands when each toast shows: the toast comes once the lines are saved.
        var lignesAuToast = new List<LigneGrilleTarifaire>();
        // Attached before the save, so no toast can be missed. The handler is never removed: after
        // the delete the line list is empty, FirstOrDefault returns null, and the second entry
        // recorded is null.
        Navigation.PropertyChanged += (_, e) => { if (e.PropertyName == nameof(Navigation.ToastConfiguration)) lignesAuToast.Add(fiche.ListeLigneGrilleTarifaire.FirstOrDefault()?.LigneGrilleTarifaire); };
        await appli.Ui(() => { fiche.ListeLigneGrilleTarifaire[0].ProduitSelectionne = fiche.ListeProduits[0]; fiche.EnregistrerCommand.Execute(null); });
        // The first save is done once the line has received a server id.
        await appli.Attendre(() => fiche.ListeLigneGrilleTarifaire[0].LigneGrilleTarifaire.LigneGrilleTarifaireID != Guid.Empty);
        await appli.Attendre(() => lignesAuToast.Count == 1);
        Assert.NotEqual(Guid.Empty, lignesAuToast[0].LigneGrilleTarifaireID);

        // The line just created is removed and the grid saved again: the server no longer has it.
        await appli.Ui(() => fiche.ListeLigneGrilleTarifaire[0].SupprimerLigneGrilleTarifaireCommand.Execute(null));
        await appli.Attendre(() => fiche.ListeLigneGrilleTarifaire.Count == 0);
        await appli.Ui(() => fiche.EnregistrerCommand.Execute(null));
        await appli.Attendre(() => lignesAuToast.Count == 2);
        // Uses the grid id kept from the first toast, because the second entry is null. The server
        // is queried directly with an OData filter on that grid, and an empty result shows the
        // deleted line is gone.
        Assert.Empty(await new ApiServiceImpl<LigneGrilleTarifaire>().ApiGetList($"/api/LigneGrilleTarifaire?$filter=GrilleTarifaireID eq {lignesAuToast[0].GrilleTarifaireID}"));

        await appli.Ui(() => ApplicationViewModel.Instance.NavigateBack());
        // Back on the list, the new grid makes two.
        await appli.Attendre(() => vm.ListeGrillesTarifaires.Count == 2);
    }
}
