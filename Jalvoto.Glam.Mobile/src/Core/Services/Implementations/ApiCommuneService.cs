/*
 * Gives the app its commune calls: search, read, save and delete, plus a management group
 * returning ResultatGestionCommuneDTO. A per-département import is analysed first and then applied
 * to chosen keys. Every call builds a relative path and goes through the inherited Get or Post
 * helper.
 */
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.DTO;
using Jalvoto.Glam.Models.Enums;

namespace Jalvoto.Glam.Mobile.Core.Services.Implementations;

public class ApiCommuneService : ApiServiceImpl<Commune>
{
    public async Task<List<CInfoCommune>> RechercherCommune(CriteresCommune model)
    {
        return await Post<CriteresCommune, List<CInfoCommune>>($"{"/api/Commune/RechercherCommune"}", model);
    }

    public async Task<List<CInfoCommune>> RechercherCodePostal(CriteresCommune model)
    {
        return await Post<CriteresCommune, List<CInfoCommune>>($"{"/api/Commune/RechercherCommuneCodePostal"}", model);
    }

    public async Task<CInfoCommune> GetCommune(string CommuneId)
    {
        // The id is appended to the path as given, with no escaping; the same holds for the other
        // id and code parameters in this class.
        return await Get<CInfoCommune>($"/api/Commune/GetCommune/" + CommuneId); ;
    }

    public async Task<CInfoCommune> Enregister(CInfoCommune commune)
    {
        return await Post<CInfoCommune, CInfoCommune>($"{"/api/Commune/EnregistrerCommune"}", commune);
    }

    public async Task<eErreurSuppression> Supprimer(string CommuneId)
    {
        // Deletion goes through GET here, unlike SupprimerPourGestion, which posts.
        return await Get<eErreurSuppression>($"/api/Commune/Supprimer/" + CommuneId);
    }

    // --- Gestion ---

    /// <summary>Recherche par code postal ou nom ; requête vide → toutes les communes.</summary>
    public async Task<List<CommuneGestionDTO>> RechercherPourGestion(string texte)
    {
        // A null texte is sent as an empty query value. The text is percent-escaped so spaces and
        // accented letters survive in the query string.
        return await Get<List<CommuneGestionDTO>>("/api/Commune/Gestion/Rechercher?texte=" + System.Uri.EscapeDataString(texte ?? ""));
    }

    public async Task<ResultatGestionCommuneDTO> CreerPourGestion(CommuneGestionDTO commune)
    {
        return await Post<CommuneGestionDTO, ResultatGestionCommuneDTO>("/api/Commune/Gestion/Creer", commune);
    }

    public async Task<ResultatGestionCommuneDTO> EnregistrerPourGestion(CommuneGestionDTO commune)
    {
        return await Post<CommuneGestionDTO, ResultatGestionCommuneDTO>("/api/Commune/Gestion/Enregistrer", commune);
    }

    public async Task<ResultatGestionCommuneDTO> FusionnerPourGestion(FusionCommuneDTO fusion)
    {
        return await Post<FusionCommuneDTO, ResultatGestionCommuneDTO>("/api/Commune/Gestion/Fusionner", fusion);
    }

    public async Task<ResultatGestionCommuneDTO> SupprimerPourGestion(string communeId)
    {
        // Posts an empty object as the body; the commune id travels only in the path.
        return await Post<object, ResultatGestionCommuneDTO>("/api/Commune/Gestion/Supprimer/" + communeId, new object());
    }

    // --- Import ---

    public async Task<List<DepartementDTO>> GetDepartementsPourImport()
    {
        return await Get<List<DepartementDTO>>("/api/Commune/Gestion/Departements");
    }

    public async Task<AnalyseImportCommunesDTO> AnalyserImport(string codeDepartement)
    {
        // Analysis comes before AppliquerImport, which sends back the chosen keys for the same
        // département code wrapped in a SelectionImportCommunesDTO.
        return await Get<AnalyseImportCommunesDTO>("/api/Commune/Gestion/Import/Analyser/" + codeDepartement);
    }

    public async Task<ResultatGestionCommuneDTO> AppliquerImport(string codeDepartement, List<string> cles)
    {
        return await Post<SelectionImportCommunesDTO, ResultatGestionCommuneDTO>(
            "/api/Commune/Gestion/Import/Appliquer/" + codeDepartement,
            new SelectionImportCommunesDTO { Cles = cles });
    }
}
