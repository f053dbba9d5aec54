/*
 * UI-level tests of the Admin menu, driven through an AppliStart fixture. Each test starts the app
 * against a registered server, logs in and opens a sub-menu entry by its label. It then changes
 * view-model properties and runs commands on the UI thread through appli.Ui, polling with
 * appli.Attendre until the expected state appears. Dialogs are answered through
 * appli.Fenetre.Pending, and outcomes are checked on the view models or read back from the server
 * API. Dispose calls appli.Arreter after each test.
 */
using Jalvoto.Glam.Mobile.Core.Services.Implementations;
using Jalvoto.Glam.Mobile.Core.ViewModels;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesCodesPostaux;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesExports;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesOffices;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesOrganismes;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesStatistiques;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesTerritoires;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesUtilisateurs;
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Tests.Mobile.Start;
using MauiHost;

namespace Jalvoto.Glam.Tests.Mobile.Jobs;

/// <summary>
/// J27–J33 (menu Admin): organismes, utilisateurs, exports, statistiques, offices de tourisme,
/// territoires, codes postaux, against the server stand-in, on a French machine.
/// </summary>
[Collection("Mobile")]
public class Admin1Tests(AppliStart appli) : IClassFixture<AppliStart>, IDisposable
{
    /// <summary>
    /// xUnit disposes the class after each test, so Arreter runs between tests, while the
    /// AppliStart fixture is shared by the whole class.
    /// </summary>
    public void Dispose() => appli.Arreter();

    /// <summary>
    /// The current navigation view model is read on every access, so the value follows each screen
    /// change.
    /// </summary>
    static BaseNavigationViewModel Navigation => ApplicationViewModel.Instance.BaseNavigationViewModel;

    /// <summary>Logs in as the administrator and opens the Admin sub-menu entry, as the user does.</summary>
    async Task<T> Ouvrir<T>(string entree) where T : class
    {
        await appli.Demarrer(serveurEnregistre: true);
        await appli.Connecter();
        // Single throws if the Admin menu or the requested entry is missing or appears twice.
        await appli.Ui(() => Navigation.ListeElementNavigation.Single(x => x.Libelle == "Admin")
            .ListeElementNavigationSubMenu.Single(x => x.Libelle == entree).SelectCommand.Execute());
        // The cast below relies on this wait having seen a T.
        await appli.Attendre(() => Navigation.NavigationViewModel is T);
        return (T)Navigation.NavigationViewModel;
    }

    async Task<TDetail> Detail<TDetail>(Action ouvrir) where TDetail : class
    {
        // Runs the action that opens a detail screen on the UI thread, waits until navigation
        // shows a TDetail, and then returns it.
        await appli.Ui(ouvrir);
        await appli.Attendre(() => Navigation.NavigationViewModel is TDetail);
        return (TDetail)Navigation.NavigationViewModel;
    }

    async Task Repondre(string bouton)
    {
        // Waits for a pending dialog that offers a button with this label, then presses the first
        // such button on the UI thread.
        await appli.Attendre(() => appli.Fenetre.Pending?.Buttons.Any(b => b.Label == bouton) == true);
        await appli.Ui(() => appli.Fenetre.Pending.Buttons.First(b => b.Label == bouton).Answer());
    }

    [Fact]
    public async Task J27_OrganismeModifieEtModeDePaiementAjouteSontEnregistres()
    {
        var liste = await Ouvrir<LesOrganismesViewModel>("Organismes");
        await appli.Attendre(() => liste.ListeOrganismes?.Count == 1);
        var fiche = await Detail<LesOrganismesDetailViewModel>(() => liste.ListeOrganismes[0].ModifierOrganismeCommand.Execute(null));
        // Waits until the detail has loaded its lists: three payment modes and two règlements for
        // the single organisme.
        await appli.Attendre(() => fiche.ListeModePaiements?.Count == 3 && fiche.ListeReglements?.Count == 2);

        await appli.Ui(() =>
        {
            fiche.Telephone = "04 50 11 22 33";
            // The new payment mode is appended to the list, so Last is the row just added.
            fiche.AjouterModePaiementCommand.Execute(null);
            fiche.ListeModePaiements.Last().Libelle = "Espèces";
            fiche.EnregistrerCommand.Execute(null);
        });
        // A non-empty ModePaiementID on the new row marks the save as done.
        await appli.Attendre(() => fiche.ListeModePaiements.Last().ModePaiement.ModePaiementID != Guid.Empty);

        // Reads the saved organisme back from the server rather than from the screen. Single also
        // asserts that only one organisme is returned.
        var organisme = (await new ApiServiceImpl<Organisme>().ApiGetList()).Single();
        Assert.Equal("04 50 11 22 33", organisme.OrgaTel);
        // The payment modes are fetched with a $filter on the organisme's id.
        var modes = await new ApiServiceImpl<ModePaiement>().ApiGetList("/api/ModePaiement?$filter=OrganismeID eq " + organisme.OrganismeID);
        Assert.Contains(modes, m => m.ModePaieLibelle == "Espèces");
    }

    [Fact]
    public async Task J28_UtilisateurCreeRecoitSonEmailDActivationEtApparaitDansLaListe()
    {
        var liste = await Ouvrir<LesUtilisateursViewModel>("Utilisateurs");
        await appli.Attendre(() => liste.ListeUtilisateurs?.Count > 0);
        var fiche = await Detail<LesUtilisateursDetailViewModel>(() => liste.AjouterUtilisateurCommand.Execute(null));
        await appli.Attendre(() => fiche.ListeOrganisme?.Count == 1);
        await appli.Ui(() =>
        {
            fiche.Nom = "Bernard"; fiche.Prenom = "Lucie"; fiche.Email = "lucie@glam.example";
            fiche.IsRedacteurChecked = true;
            fiche.OrganismeSelectionne = fiche.ListeOrganisme[0];
            fiche.EnregistrerCommand.Execute(null);
        });
        // The first dialog is confirmed with Ok. A second dialog carrying the activation-email
        // message is then awaited and confirmed in the same way.
        await Repondre("Ok");
        await appli.Attendre(() => appli.Fenetre.Pending?.Message == "Un email a été envoyé à l'adresse lucie@glam.example.");
        await Repondre("Ok");

        await appli.Ui(() => fiche.NavigateBackCommand.Execute(null));
        // Back on the list, the new user must appear with the entered email.
        await appli.Attendre(() => Navigation.NavigationViewModel == liste && liste.ListeUtilisateurs.Any(u => u.Email == "lucie@glam.example"));
    }

    [Theory]
    [InlineData(eTypeExport.Prestataires, "ExportPrestataires", "ContNom")]
    [InlineData(eTypeExport.Etablissements, "ExportEtablissements", "DenominationCommerciale")]
    [InlineData(eTypeExport.Visites, "ExportVisites", "VisiDate")]
    public async Task J29_ChaqueExportOuvreSonFichier(eTypeExport type, string route, string colonne)
    {
        var vm = await Ouvrir<LesExportsViewModel>("Exports");
        var sortie = new StringWriter();
        var console = Console.Out;
        // The export announces the address it opens on the console, so standard output is captured
        // until the line "ouverture : " appears. The finally block restores it even when the wait
        // fails.
        Console.SetOut(sortie);
        try
        {
            await appli.Ui(() =>
            {
                vm.DateDebut = "01/01/2020";
                vm.ExportSelectionne = vm.ListeExports.Single(x => x.TypeExport == type);
                vm.OnExportCommand.Execute(null);
            });
            await appli.Attendre(() => sortie.ToString().Contains("ouverture : "));
        }
        finally { Console.SetOut(console); }

        var adresse = sortie.ToString().Split("ouverture : ")[1].Trim();
        Assert.StartsWith($"{appli.Serveur}/api/Export/{route}?OrganismeId=", adresse);
        using var client = new HttpClient();
        // The downloaded file is split into non-empty lines. Its header must hold the column, and
        // at least one data line must follow it.
        var lignes = (await client.GetStringAsync(adresse)).Split('\n', StringSplitOptions.RemoveEmptyEntries);
        Assert.Contains(colonne, lignes[0]);
        Assert.True(lignes.Length > 1);
    }

    [Fact]
    public async Task J30_LesVisitesParTechnicienSontCompteesParMois()
    {
        var vm = await Ouvrir<LesStatistiquesViewModel>("Statistiques");
        await appli.Ui(() =>
        {
            vm.TypeSelected = vm.Liste_Type.Single(x => x.Value == eTypeStatistiqueGraphePivot.VisitesParTechnicien);
            vm.DateDebut = "01/01/2020";
            vm.GenererStats.Execute(null);
        });
        // The statistics are read only once the generated list has at least one month.
        await appli.Attendre(() => vm.DonneesStats?.Count > 0);

        // The seed's visit of March 2026 by Paul Durand (invoiced on two lines, counted once): his
        // count, Claire Martin's, then the total, each given twice (as the grid reads them).
        Jalvoto.Glam.Models.DTO.ElementListeStatistiques mars = null;
        // The month is matched on its French label, and the lookup runs on the UI thread, which
        // owns the collection.
        await appli.Ui(() => mars = vm.DonneesStats.Single(m => m.Mois == "mars 2026"));
        Assert.Equal(["Durand Paul", "Martin Claire", "Total"], mars.StatsTechnicien.Select(t => t.TechnitienStats));
        // Read in pairs, the values are Durand 1,1, Martin 0,0 and Total 1,1.
        Assert.Equal([1, 1, 0, 0, 1, 1], mars._CatTechn);
    }

    [Fact]
    public async Task J31_OfficeCreeApparaitAuRetourALaListe()
    {
        var liste = await Ouvrir<LesOfficesViewModel>("Offices de tourisme");
        await appli.Attendre(() => liste.ListeOffices?.Count > 0);
        var fiche = await Detail<LesOfficesDetailViewModel>(() => liste.AjouterOfficeCommand.Execute(null));
        await appli.Ui(() => { fiche.RaisonSociale = "OT du Grand-Bornand"; fiche.EnregistrerCommand.Execute(null); });
        // The save is detected only through the toast message.
        await appli.Attendre(() => Navigation.ToastConfiguration?.Message == "Enregistrement effectué");

        await appli.Ui(() => fiche.NavigateBackCommand.Execute(null));
        await appli.Attendre(() => Navigation.NavigationViewModel == liste && liste.ListeOffices.Any(o => o.RaisonSociale == "OT du Grand-Bornand"));
    }

    [Fact]
    public async Task J32_TerritoireCreePuisSupprime()
    {
        var liste = await Ouvrir<LesTerritoiresViewModel>("Territoires");
        await appli.Attendre(() => liste.ListeTerritoires?.Count > 0);
        var fiche = await Detail<LesTerritoiresDetailViewModel>(() => liste.AjouterTerritoireCommand.Execute(null));
        await appli.Ui(() => { fiche.Libelle = "Val de Thônes"; fiche.EnregistrerCommand.Execute(null); });
        // The toast for territories has its own text, distinct from the one used for offices.
        await appli.Attendre(() => Navigation.ToastConfiguration?.Message == "Territoire enregistré");

        await appli.Ui(() => fiche.NavigateBackCommand.Execute(null));
        await appli.Attendre(() => Navigation.NavigationViewModel == liste && liste.ListeTerritoires.Any(t => t.Libelle == "Val de Thônes"));
        // The territory is deleted from its row in the list, and the wait ends once no row carries
        // the label.
        await appli.Ui(() => liste.ListeTerritoires.Single(t => t.Libelle == "Val de Thônes").SupprimerTerritoireCommand.Execute(null));
        await appli.Attendre(() => liste.ListeTerritoires.All(t => t.Libelle != "Val de Thônes"));
    }

    [Fact]
    public async Task J33_CommuneAjouteeAuCodePostalPuisRetiree()
    {
        var vm = await Ouvrir<LesCodesPostauxViewModel>("Codes postaux");
        // After the postal code is set, the test waits for its list of towns to contain La Clusaz.
        await appli.Ui(() => vm.CodePostal = "74220");
        await appli.Attendre(() => vm.ListeLesCodesPostaux?.Any(x => x.Libelle == "La Clusaz") == true);

        await appli.Ui(() => vm.AjouterCodePostalCommand.Execute(null));
        // The add command puts a row into creation state, which marks the new grid row.
        await appli.Attendre(() => vm.ListeLesCodesPostaux.Any(x => x.ElementEnCreation));
        // The town is picked in the new row's combo box of the grid, then saved by its icon, as the user does.
        var ecran = new TextScreen(appli.Fenetre);
        await appli.Ui(() =>
        {
            var liste = ecran.Render().Split('\n').First(l => l.Contains("[liste Entrez au moins 4"));
            // The first token of the rendered line is the control's number. The option index is
            // the position, in the line split on " | ", of the segment holding Le Grand-Bornand,
            // counting the text before the first separator as 0.
            ecran.Pick(int.Parse(liste.Trim().Split(' ')[0]), liste.Split(" | ").ToList().FindIndex(e => e.Contains("Le Grand-Bornand")));
        }).WaitAsync(TimeSpan.FromSeconds(30));
        await appli.Attendre(() => ecran.Render().Contains("tap: EnregistrerCommand"));
        // The save icon is found by its "tap: EnregistrerCommand" line and tapped through that
        // line's leading number.
        await appli.Ui(() => ecran.Tap(int.Parse(ecran.Render().Split('\n').First(l => l.Contains("tap: EnregistrerCommand")).Trim().Split(' ')[0])));
        // The row must now show the chosen town and have left creation state.
        await appli.Attendre(() => vm.ListeLesCodesPostaux.Any(x => x.Libelle == "Le Grand-Bornand" && !x.ElementEnCreation));

        // The commune is removed from its row; the command keeps the name
        // SupprimerTerritoireCommand in this grid too.
        await appli.Ui(() => vm.ListeLesCodesPostaux.Single(x => x.Libelle == "Le Grand-Bornand").SupprimerTerritoireCommand.Execute(null));
        await appli.Attendre(() => vm.ListeLesCodesPostaux.All(x => x.Libelle != "Le Grand-Bornand"));
    }
}
