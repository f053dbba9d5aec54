/*
 * Drives the Facturation screens through the AppliStart fixture. Tests log in against a registered
 * server and create invoices through NouvelleFacture, which finds a client by a name search, adds
 * one product line and can link the client's single visit. They then check numbers, totals and
 * list results as fr-FR text. Other tests check that a reopened invoice keeps its stored billing
 * address after the client moves, and that a signature picked in the upload panel is sent and
 * served back byte for byte.
 */
using System.Globalization;
using Jalvoto.Glam.Mobile.Core.Services.Manager;
using Jalvoto.Glam.Mobile.Core.ViewModels;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesUtilisateurs;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Facturation;
using Jalvoto.Glam.Models.DTO;
using Jalvoto.Glam.Tests.Mobile.Start;

namespace Jalvoto.Glam.Tests.Mobile.Jobs;

/// <summary>
/// J20: the Facturation menu as the user runs it, against the server stand-in, on a French machine
/// (the screens read and write amounts and dates in fr-FR). J26: a file sent from its upload panel.
/// </summary>
[Collection("Mobile")]
public class FacturationTests(AppliStart appli) : IClassFixture<AppliStart>, IDisposable
{
    /// <summary>
    /// Amounts are compared as their fr-FR currency text, so the expected strings are formatted
    /// with the same culture.
    /// </summary>
    static readonly CultureInfo Fr = CultureInfo.GetCultureInfo("fr-FR");

    public void Dispose() => appli.Arreter();

    async Task<BaseNavigationViewModel> Connecter()
    {
        await appli.Demarrer(serveurEnregistre: true);
        return await appli.Connecter();
    }

    /// <summary>A new invoice from the list: client found by name, one line of the given product (and the client's visit).</summary>
    async Task<FactureViewModel> NouvelleFacture(BaseNavigationViewModel navigation, LesFacturesViewModel liste, string client, string produit, bool avecVisite)
    {
        await appli.Ui(() => liste.Ajouter.Execute(null));
        await appli.Attendre(() => navigation.NavigationViewModel is FactureViewModel);
        var facture = (FactureViewModel)navigation.NavigationViewModel;
        await appli.Ui(() => { facture.MasquerVisitesSup3Mois = false; facture.StringRechercheProprietaire = client; });
        // The search string is a partial name such as "Bern". The wait requires exactly one
        // matching client.
        await appli.Attendre(() => facture.ListeProprietaires.Count == 1);
        await appli.Ui(() => facture.ProprietaireSelectionne = facture.ListeProprietaires[0]);
        // A filled FactAdresse1 shows the client has been applied. When a visit is wanted, exactly
        // one visit must be offered.
        await appli.Attendre(() => facture.FactAdresse1 != null && (!avecVisite || facture.LesVisitesAAfficher.Count == 1));
        await appli.Ui(() => facture.AjouterLigne.Execute(null));
        await appli.Attendre(() => facture.LesLignesFactures.Count == 1);
        await appli.Ui(() =>
        {
            var ligne = facture.LesLignesFactures[0];
            // The product is chosen by its reference, and Single requires exactly one product with
            // that reference.
            ligne.Produit = facture.LesProduits.Single(p => p.ProdReference == produit);
            if (avecVisite) ligne.VisiteSelectionnee = facture.LesVisitesAAfficher[0];
        });
        return facture;
    }

    async Task<List<FactureListItem>> Rechercher(LesFacturesViewModel liste)
    {
        // Completion is detected when ListeFactures is replaced by a new instance. The result is a
        // copy taken at that moment.
        var avant = liste.ListeFactures;
        await appli.Ui(() => liste.ClickSearchButtonCommand.Execute(null));
        await appli.Attendre(() => liste.ListeFactures != avant);
        return liste.ListeFactures.ToList();
    }

    [Fact]
    public async Task Facturation_CreeNumeroteRetrouveEtSupprimeUneFacturePreparee()
    {
        // Sets fr-FR as the culture for this test's code, so the amounts and dates it reads and
        // compares use the same format as the screens.
        CultureInfo.CurrentCulture = Fr;
        var navigation = await Connecter();
        await appli.Ui(() => navigation.ListeElementNavigation.Single(e => e.Libelle == "Facturation").SelectCommand.Execute(null));
        await appli.Attendre(() => navigation.NavigationViewModel is LesFacturesViewModel);
        var liste = (LesFacturesViewModel)navigation.NavigationViewModel;

        // Invoiced: the server gives the next number of the organisme; the totals come from the line.
        var facture = await NouvelleFacture(navigation, liste, "Bern", "CL-1-2", avecVisite: true);
        // One CL-1-2 line linked to the visit gives 180 including tax, shown as fr-FR currency
        // text.
        Assert.Equal(180m.ToString("c", Fr), facture.FactMontantTTC);
        await appli.Ui(() => facture.FacturerCommand.Execute(null));
        await appli.Attendre(() => facture.FactNumero != null);
        // The seed already holds FA-00001, so the next number for the organisme is FA-00002.
        Assert.Equal("FA-00002", facture.FactNumero);
        await appli.Ui(() => facture.NavigateBackCommand.Execute(null));
        await appli.Attendre(() => navigation.NavigationViewModel == liste);

        // Prepared: saved without a number.
        var preparee = await NouvelleFacture(navigation, liste, "Peti", "DEP", avecVisite: false);
        await appli.Ui(() => preparee.EnregistrerCommand.Execute(null));
        // The prepared invoice is stored without a number; FactureExiste turning true marks the
        // save.
        await appli.Attendre(() => preparee.FactureExiste);
        await appli.Ui(() => preparee.NavigateBackCommand.Execute(null));
        await appli.Attendre(() => navigation.NavigationViewModel == liste);

        var trouvees = await Rechercher(liste);
        var numerotee = Assert.Single(trouvees, f => f.FactNumero == "FA-00002");
        Assert.Equal(180m.ToString("c", Fr), numerotee.FactMontantTTC);
        // The numbered invoice cannot be deleted, while the unnumbered one (30 including tax) is
        // the one removed below.
        Assert.False(numerotee.EstSupprimable);
        var aSupprimer = Assert.Single(trouvees, f => f.FactNumero == null);
        Assert.Equal(30m.ToString("c", Fr), aSupprimer.FactMontantTTC);

        var avant = liste.ListeFactures;
        await appli.Ui(() => aSupprimer.Supprimer.Execute(null));
        await appli.Attendre(() => appli.Fenetre.Pending != null);
        // The confirmation dialog is answered with its first button.
        await appli.Ui(() => appli.Fenetre.Pending.Buttons[0].Answer());
        await appli.Attendre(() => liste.ListeFactures != avant);
        // After deletion the list has no unnumbered invoice, and FA-00002 is still there.
        Assert.DoesNotContain(liste.ListeFactures, f => f.FactNumero == null);
        Assert.Contains(liste.ListeFactures, f => f.FactNumero == "FA-00002");
    }

    [Fact]
    public async Task Facturation_FactureRouverteGardeSonAdresseDeFacturation()
    {
        CultureInfo.CurrentCulture = Fr;
        var navigation = await Connecter();
        // The client of FA-00001 has moved since he was invoiced.
        var client = await new ApiContactManager().GetContact(new Guid("0d000000-0000-4000-8000-000000000001"));
        client.ContAdresse1 = "7 rue Neuve";
        await new ApiContactManager().Enregistrer(client);
        var id = new Guid("15000000-0000-4000-8000-000000000001");
        await appli.Ui(() => ApplicationViewModel.Instance.Navigate<FactureViewModel, FactureDTO>(new FactureDTO { FactureID = id }));
        await appli.Attendre(() => (navigation.NavigationViewModel as FactureViewModel)?.ProprietaireSelectionne != null);
        var facture = (FactureViewModel)navigation.NavigationViewModel;
        await appli.Ui(() => facture.EnregistrerCommand.Execute(null));
        await appli.Attendre(() => navigation.ToastConfiguration?.Message == "Enregistrement effectué");

        // The invoice keeps the address it was billed at, "3 chemin des Prés", rather than the
        // client's new "7 rue Neuve". This holds both on screen and on the server after the save.
        Assert.Equal("3 chemin des Prés", facture.FactAdresse1);
        Assert.Equal("3 chemin des Prés", (await new ApiFacturationManager().Get(id)).FactAdresse1);
    }

    [Fact]
    public async Task Signature_ChoisieEnvoyeePuisVisualisable()
    {
        var navigation = await Connecter();
        await appli.Ui(() => ApplicationViewModel.Instance.Navigate<LesUtilisateursViewModel>());
        await appli.Attendre(() => (navigation.NavigationViewModel as LesUtilisateursViewModel)?.ListeUtilisateurs?.Count > 0);
        var utilisateurs = (LesUtilisateursViewModel)navigation.NavigationViewModel;
        await appli.Ui(() => utilisateurs.ListeUtilisateurs.Single(u => u.Email == "technicien@glam.example").ModifierCommand.Execute(null));
        await appli.Attendre(() => navigation.NavigationViewModel is LesUtilisateursDetailViewModel);
        var upload = ((LesUtilisateursDetailViewModel)navigation.NavigationViewModel).SignatureFileUpload;
        var fichier = Path.Combine(Directory.CreateTempSubdirectory("glam-j26-").FullName, "signature.png");
        // A small file whose exact bytes are compared again after download.
        File.WriteAllBytes(fichier, [0x89, 0x50, 0x4E, 0x47, 1, 2, 3]);

        await appli.Ui(() => upload.PickFilesCommand.Execute(null));
        await appli.Attendre(() => appli.Fenetre.Pending != null);
        // The file picker appears as a pending dialog; its text receives the path, and its first
        // button confirms the choice.
        await appli.Ui(() => { appli.Fenetre.Pending.Text = fichier; appli.Fenetre.Pending.Buttons[0].Answer(); });
        await appli.Attendre(() => upload.IsFileSelected);
        Assert.Equal("signature.png", upload.FileName);
        await appli.Ui(() => upload.SendCommand.Execute(null));
        // FichierUploadeSucces marks the end of the send.
        await appli.Attendre(() => upload.FichierUploadeSucces);

        Assert.True(upload.VisualiserIsEnabled);
        using var http = new HttpClient();
        // The bytes served under the signature route must equal the file that was picked.
        Assert.Equal(File.ReadAllBytes(fichier), await http.GetByteArrayAsync($"{appli.Serveur}/api/Fichier/Signature/0b000000-0000-4000-8000-000000000002"));
    }
}
