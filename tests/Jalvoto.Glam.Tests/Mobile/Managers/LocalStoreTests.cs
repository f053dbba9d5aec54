/*
 * Tests the offline managers against a device store kept in a new temporary folder. Each test
 * saves records that have no server id, reads them back by provisional id, then deletes them and
 * checks that records linked to them are removed too. The constructor has to run before any
 * manager call, because it registers the data folder, the JSON converter, the settings and the
 * signed-in user in global state. The shared xUnit collection keeps these tests from running in
 * parallel over that state.
 */
using Jalvoto.Glam.Mobile;
using Jalvoto.Glam.Mobile.Core.Extension;
using Jalvoto.Glam.Mobile.Core.Services.Implementations;
using Jalvoto.Glam.Mobile.Core.Services.Interfaces;
using Jalvoto.Glam.Mobile.Core.Services.Manager;
using Jalvoto.Glam.Mobile.Core.ViewModels;
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.DTO;
using Jalvoto.Glam.Models.DTO.Recherche;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Moteur.Models;
using MauiHost;
using MvvmCross;
using MvvmCross.Base;
using MvvmCross.Plugin.Json;
using Contact = Jalvoto.Glam.Models.Contact;

namespace Jalvoto.Glam.Tests.Mobile.Managers;

/// <summary>
/// Offline work ("mode mobile"): the local managers keep meublés, contacts and visits in the
/// device store, under provisional ids, for the organisation of the user.
/// </summary>
[Collection("Mobile")]
public class LocalStoreTests
{
    /// <summary>
    /// Static, so the same organisation holds for every test in the class; GetList has to skip the
    /// meublé saved under a different OrganismeID.
    /// </summary>
    static readonly Guid Organisme = Guid.NewGuid();

    /// <summary>
    /// xUnit builds a new instance for each test, so each test gets its own temporary folder and
    /// starts with an empty store.
    /// </summary>
    public LocalStoreTests()
    {
        // What the platform and the start-up give the app: its data folder, the settings that
        // number provisional ids, and the signed-in user.
        HostEssentials.Install(Directory.CreateTempSubdirectory("glam-local-").FullName, typeof(MauiProgram).Assembly);
        Mvx.IoCProvider.RegisterSingleton<IMvxJsonConverter>(new MvxJsonConverter());
        Mvx.IoCProvider.RegisterSingleton<ISettingsProvider>(new SettingsProviderImpl());
        ApplicationViewModel.Instance.Session.User = new Utilisateur { UtilisateurID = Guid.NewGuid(), OrganismeID = Organisme, UtilNom = "Technicien" };
    }

    [Fact]
    public async Task Meuble_enregistre_relu_puis_supprime_avec_ses_visites()
    {
        var meubles = new LocalMeubleManager();
        // A meublé saved with no id comes back with a provisional id and MeubExtraction set.
        var meuble = await meubles.Enregistrer(new Meuble { MeubAdresse1 = "Les Tilleuls" });
        // This meublé belongs to another organisation, so Assert.Single below holds only if
        // GetList filters on the user's organisation.
        await meubles.Enregistrer(new Meuble { MeubleID = Guid.NewGuid(), OrganismeID = Guid.NewGuid(), MeubAdresse1 = "Autre organisme" });
        // The visit is linked by provisional id only. It makes ExisteVisites true, and deleting
        // the meublé must remove it.
        await new LocalVisiteManager().Enregistrer(new Visite { MeubleIDProvisoire = meuble.MeubleIDProvisoire });

        Assert.True(((Guid?)meuble.MeubleIDProvisoire).EstProvisoire());
        Assert.True(meuble.MeubExtraction);
        var relu = await meubles.GetMeuble(meuble.MeubleIDProvisoire);
        Assert.Equal("Les Tilleuls", relu.MeubAdresse1);
        Assert.True(relu.ExisteVisites);
        // In the list row, the address shows up as the DenominationCommerciale.
        Assert.Equal("Les Tilleuls", Assert.Single(await meubles.GetList(new CriteresMeuble())).DenominationCommerciale);

        // erNONE means the deletion goes ahead even though a visit is linked; the two checks that
        // follow show that both records are gone.
        Assert.Equal(eErreurSuppression.erNONE, await meubles.Supprimer(relu));
        Assert.Null(await meubles.GetMeuble(meuble.MeubleIDProvisoire));
        Assert.Empty(await new LocalVisiteManager().GetListVisiteAvecMeuble(meuble.MeubleIDProvisoire));
    }

    [Fact]
    public async Task Contact_enregistre_relu_puis_supprime_avec_ses_meubles()
    {
        var contacts = new LocalContactManager();
        var contact = await contacts.Enregistrer(new Contact { ContNom = "Martin" });
        var meubles = new LocalMeubleManager();
        // The meublé is owned through the contact's provisional id, so deleting the contact must
        // also delete it.
        await meubles.Enregistrer(new Meuble { ProprietaireIDProvisoire = contact.ContactIDProvisoire.Value });

        Assert.True(contact.ContactIDProvisoire.EstProvisoire());
        // GetList returns a count and the rows as a tuple; Item2 below is the rows.
        var (nombre, liste) = await contacts.GetList(new CriteresContact());
        Assert.Equal(1, nombre);
        Assert.Equal("Martin", Assert.Single(liste).ContNom);

        await contacts.Supprimer(contact);
        Assert.Empty((await contacts.GetList(new CriteresContact())).Item2);
        Assert.Empty(await meubles.GetList(new CriteresMeuble()));
    }

    [Fact]
    public async Task Visite_enregistree_relue_avec_ses_versions_puis_supprimee()
    {
        IVisiteManager visites = new LocalVisiteManager();
        var meuble = Guid.NewGuid();
        // A visit being entered is the engine's VisiteMoteur; the store keeps the Visite it extends.
        var visite = await visites.Enregistrer(new VisiteMoteur { MeubleIDProvisoire = meuble, VisiVersion = 1, UtilisateurID = ApplicationViewModel.Instance.Session.User.UtilisateurID });
        // This second version points to the first through VisiteReferenceIDProvisoire, yet it is
        // stored under its own new provisional id.
        var version = await visites.Enregistrer(new Visite { MeubleIDProvisoire = meuble, VisiVersion = 2, VisiteReferenceIDProvisoire = visite.VisiteIDProvisoire });

        Assert.NotEqual(visite.VisiteIDProvisoire, version.VisiteIDProvisoire);
        Assert.Equal(1, (await visites.GetVisite(visite.VisiteIDProvisoire)).VisiVersion);
        var relue = new Visite();
        // Reading the stored file by id, without going through the manager, shows that each
        // version is stored under its own id.
        OfflineSerialization.Deserialize(version.VisiteIDProvisoire, relue);
        Assert.Equal(2, relue.VisiVersion);
        // GetVersions finds both versions from the reference id. Their order is not fixed, so they
        // are sorted before the comparison.
        Assert.Equal([1, 2], (await visites.GetVersions(new Meuble(), visite.VisiteIDProvisoire)).Select(x => x.VisiVersion).Order());
        var lignes = await visites.Rechercher(new CriteresVisite());
        Assert.Equal(2, lignes.Count);
        Assert.All(lignes, x => Assert.True(x.ExisteOffline));

        // Deleting the reference visit removes every version of it.
        await visites.Supprimer(visite);
        Assert.Empty(await visites.Rechercher(new CriteresVisite()));
        // Both files are kept in the recycle bin; a log file at the root of the store is listed.
        Assert.Equal(2, OfflineSerialization.GetFilesInTrash().Count);
        // The log file is written straight to the root of the app data folder.
        File.WriteAllText(Path.Combine(Microsoft.Maui.Storage.FileSystem.AppDataDirectory, "glam.log"), "");
        Assert.Single(OfflineSerialization.GetLogFiles());
    }
}
