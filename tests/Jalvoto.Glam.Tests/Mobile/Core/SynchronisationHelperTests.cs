/*
 * Tests that offline work is sent back in dependency order. Each test points the app at a
 * ServeurDeTest through reflection, saves records locally under provisional ids with the
 * Local*Manager classes and runs SynchronisationHelper.InitialiserEtSynchroniser. It then checks
 * the paths and JSON bodies the server received and what is left in local storage. The constructor
 * prepares the host, the JSON converter, the settings and a signed-in user before every test.
 */
using System.Reflection;
using Jalvoto.Glam.Mobile.Core.Exceptions;
using Jalvoto.Glam.Mobile;
using Jalvoto.Glam.Mobile.Core.Extension;
using Jalvoto.Glam.Mobile.Core.Helpers;
using Jalvoto.Glam.Mobile.Core.Models;
using Jalvoto.Glam.Mobile.Core.Services.Implementations;
using Jalvoto.Glam.Mobile.Core.Services.Interfaces;
using Jalvoto.Glam.Mobile.Core.Services.Manager;
using Jalvoto.Glam.Mobile.Core.ViewModels;
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.Enums;
using MauiHost;
using MvvmCross;
using MvvmCross.Base;
using MvvmCross.Plugin.Json;
using Newtonsoft.Json.Linq;
using Contact = Jalvoto.Glam.Models.Contact;

namespace Jalvoto.Glam.Tests.Mobile.Core;

/// <summary>
/// Sending back what was done offline: records kept under provisional ids go to the server in
/// dependency order, and the server's ids replace the provisional ones before the dependants leave.
/// </summary>
[Collection("Mobile")]
public class SynchronisationHelperTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so this set-up runs before every test. Each run
    /// gets a fresh temporary data folder and a user with new random ids.
    /// </summary>
    public SynchronisationHelperTests()
    {
        // What the platform and the start-up give the app: its data folder, the JSON converter and
        // the signed-in user.
        HostEssentials.Install(Directory.CreateTempSubdirectory("glam-synchro-").FullName, typeof(MauiProgram).Assembly);
        Mvx.IoCProvider.RegisterSingleton<IMvxJsonConverter>(new MvxJsonConverter());
        Mvx.IoCProvider.RegisterSingleton<ISettingsProvider>(new SettingsProviderImpl());
        ApplicationViewModel.Instance.Session.User = new Utilisateur { UtilisateurID = Guid.NewGuid(), OrganismeID = Guid.NewGuid(), UtilNom = "Technicien" };
    }

    /// <summary>
    /// The server address the user entered on the first-connection screen.
    /// </summary>
    static void Serveur(string adresse)
    {
        const BindingFlags prive = BindingFlags.Instance | BindingFlags.NonPublic;
        // Replaces the private settings with ones whose Dns is the test server's address. It also
        // sets _apiclient to null, because the tests expect the next request to go to that new
        // address.
        typeof(ApplicationViewModel).GetField("_settings", prive)!.SetValue(ApplicationViewModel.Instance, new GlamSettings { Dns = adresse });
        typeof(ApplicationViewModel).GetField("_apiclient", prive)!.SetValue(ApplicationViewModel.Instance, null);
    }

    [Fact]
    public void Ids_provisoires_uniques_et_reconnus()
    {
        // Two ids from GuidExtensions.NewGuid must differ and both count as provisional, while
        // neither an ordinary Guid.NewGuid value nor Guid.Empty may.
        Guid? premier = GuidExtensions.NewGuid(), second = GuidExtensions.NewGuid();

        Assert.NotEqual(premier, second);
        Assert.True(premier.EstProvisoire());
        Assert.True(second.EstProvisoire());
        Assert.False(((Guid?)Guid.NewGuid()).EstProvisoire());
        Assert.False(((Guid?)Guid.Empty).EstProvisoire());
    }

    [Fact]
    public async Task Meuble_provisoire_envoye_avant_sa_visite_qui_recoit_son_id()
    {
        var idServeur = Guid.NewGuid();
        // Only the Meuble route answers with a MeubleID (the server's id). Every other route
        // answers an empty JSON object.
        using var serveur = new ServeurDeTest((verbe, chemin, corps) => chemin == "/api/Meuble/Synchronize"
            ? (200, $"{{\"MeubleID\":\"{idServeur}\"}}", "application/json")
            : (200, "{}", "application/json"));
        Serveur(serveur.Adresse);
        var meuble = await new LocalMeubleManager().Enregistrer(new Meuble { MeubAdresse1 = "Les Tilleuls" });
        // The visit refers to the meublé only through its provisional id, so the meublé has to be
        // sent first for the visit to get a real id.
        var visite = await new LocalVisiteManager().Enregistrer(new Visite { MeubleIDProvisoire = meuble.MeubleIDProvisoire });

        await SynchronisationHelper.InitialiserEtSynchroniser(eTypeSynchro.synchroVisite, visite.VisiteIDProvisoire);

        // The sequence must match exactly: the meublé first, then the visit, and no other request.
        Assert.Equal(["/api/Meuble/Synchronize", "/api/Visite/Synchronize"], serveur.Recus.Select(x => x.chemin));
        var envoyee = JObject.Parse(serveur.Recus[1].corps)["Visite"]!;
        Assert.Equal(visite.VisiteIDProvisoire, (Guid)envoyee["VisiteIDProvisoire"]!);
        // Both MeubleID and MeubleIDProvisoire in the sent visit carry the server's id, which
        // shows the substitution happened before the visit left.
        Assert.Equal(idServeur, (Guid)envoyee["MeubleID"]!);
        Assert.Equal(idServeur, (Guid)envoyee["MeubleIDProvisoire"]!);
        // Once it has been sent, the visit is no longer found in local storage.
        Assert.Null(await new LocalVisiteManager().GetVisite(visite.VisiteIDProvisoire));
    }

    [Fact]
    public async Task Contact_cree_hors_ligne_envoye_puis_ses_meubles()
    {
        // Every route answers with a fresh MeubleID, whatever is asked.
        using var serveur = new ServeurDeTest((v, c, b) => (200, $"{{\"MeubleID\":\"{Guid.NewGuid()}\"}}", "application/json"));
        Serveur(serveur.Adresse);
        var contact = await new LocalContactManager().Enregistrer(new Contact { ContNom = "Martin" });
        await new LocalMeubleManager().Enregistrer(new Meuble { ProprietaireIDProvisoire = contact.ContactIDProvisoire.Value });

        await SynchronisationHelper.InitialiserEtSynchroniser(eTypeSynchro.synchroContact, contact.ContactIDProvisoire.Value);

        // Only the first two requests are constrained: the contact must go before its meublé, and
        // any later requests are not checked.
        Assert.Equal(["/api/Contact/Synchronize", "/api/Meuble/Synchronize"], serveur.Recus.Take(2).Select(x => x.chemin));
        Assert.Equal(contact.ContactIDProvisoire, (Guid)JObject.Parse(serveur.Recus[0].corps)["Contact"]!["ContactIDProvisoire"]!);
    }

    [Fact]
    public async Task Visite_dont_le_meuble_manque_en_local_orpheline_et_rien_n_est_envoye()
    {
        using var serveur = new ServeurDeTest((v, c, b) => (200, "{}", "application/json"));
        Serveur(serveur.Adresse);
        // The id is never saved as a meublé, so the visit points to a record that does not exist
        // locally.
        var meubleAbsent = Guid.NewGuid();
        var visite = await new LocalVisiteManager().Enregistrer(new Visite { MeubleIDProvisoire = meubleAbsent });

        var ex = await Assert.ThrowsAsync<VisiteOrphelineException>(() =>
            SynchronisationHelper.InitialiserEtSynchroniser(eTypeSynchro.synchroVisite, visite.VisiteIDProvisoire));

        // The exception carries both the orphan visit's id and the missing meublé's id.
        Assert.Equal(visite.VisiteIDProvisoire, ex.VisiteIDProvisoire);
        Assert.Equal(meubleAbsent, ex.MeubleIDProvisoire);
        // Nothing reaches the server, and the visit stays in local storage so it can be sent
        // later.
        Assert.Empty(serveur.Recus);
        Assert.NotNull(await new LocalVisiteManager().GetVisite(visite.VisiteIDProvisoire));
    }
}
