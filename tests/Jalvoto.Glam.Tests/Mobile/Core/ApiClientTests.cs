using Jalvoto.Glam.Mobile.Core.Net;
using Jalvoto.Glam.Models;

namespace Jalvoto.Glam.Tests.Mobile.Core;

/// <summary>
/// How the client reads the server's answers: objects, empty answers, and errors turned into a
/// message the user can read (ApiException).
/// </summary>
public class ApiClientTests
{
    [Fact]
    public async Task Reponse_json_lue_et_reponse_vide_donne_null()
    {
        using var serveur = new ServeurDeTest((verbe, chemin, corps) => chemin == "/api/Titre/1"
            ? (200, "{\"TitreID\":1,\"TitrLibelle\":\"Madame\"}", "application/json")
            : (204, "", "application/json"));
        var client = new ApiClient(serveur.Adresse);

        Assert.Equal("Madame", (await client.GetAsync<Titre>("/api/Titre/1")).TitrLibelle);
        Assert.Null(await client.GetAsync<Titre>("/api/Titre/2"));
        Assert.Null(await client.PostAsync<Titre, Titre>("/api/Titre", new Titre()));
    }

    [Theory]
    [InlineData(500, "{\"title\":\"Erreur\",\"detail\":\"Contrainte de clé étrangère\"}", "application/json", "Erreur HTTP 500 (InternalServerError) sur GET /api/Meuble/x. Le serveur a rencontré une erreur interne : prévenez le support. Détail : Contrainte de clé étrangère")]
    [InlineData(404, "<html><body><h1>Not   Found</h1></body></html>", "text/html", "Erreur HTTP 404 (NotFound) sur GET /api/Meuble/x. La donnée demandée est introuvable sur le serveur. Détail : Not Found")]
    [InlineData(401, "", "text/plain", "Erreur HTTP 401 (Unauthorized) sur GET /api/Meuble/x. Session expirée ou identifiants refusés : reconnectez-vous.")]
    public async Task Erreur_http_decrite_avec_le_detail_du_serveur(int statut, string corps, string type, string attendu)
    {
        using var serveur = new ServeurDeTest((v, c, b) => (statut, corps, type));
        var client = new ApiClient(serveur.Adresse);

        var ex = await Assert.ThrowsAnyAsync<Exception>(() => client.GetAsync<Meuble>("/api/Meuble/x"));

        Assert.Equal("ApiException", ex.GetType().Name);
        Assert.Equal(attendu, ex.Message);
    }

    [Fact]
    public async Task Serveur_injoignable_erreur_reseau()
    {
        string adresse;
        using (var serveur = new ServeurDeTest((v, c, b) => (200, "", "text/plain"))) adresse = serveur.Adresse;
        var client = new ApiClient(adresse);

        var ex = await Assert.ThrowsAnyAsync<Exception>(() => client.GetAsync<Meuble>("/api/Meuble/x"));

        Assert.Equal("ApiException", ex.GetType().Name);
        Assert.StartsWith("Erreur réseau sur GET /api/Meuble/x. Host=127.0.0.1.", ex.Message);
    }
}
