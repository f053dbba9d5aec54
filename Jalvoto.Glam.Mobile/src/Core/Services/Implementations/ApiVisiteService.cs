using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.DTO;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Mobile.Core.ViewModels;

namespace Jalvoto.Glam.Mobile.Core.Services.Implementations;

/// <summary>
/// Class ApiVisiteService.
/// </summary>
/// <seealso cref="ApiServiceImpl&lt;Visite&gt;" />
public class ApiVisiteService : ApiServiceImpl<Visite>
{
  /// <summary>
  /// Supprime la visite
  /// </summary>
  /// <param name="CriteresVisiteSuppression">Critère de suppression de la visite</param>
  /// <returns></returns>
  public async Task<eErreurSuppression> Supprimer(CriteresVisiteSuppression CriteresVisiteSuppression)
  {
    // The deletion result is returned as an eErreurSuppression value.
    return await Post<CriteresVisiteSuppression, eErreurSuppression>("/api/Visite/Supprimer", CriteresVisiteSuppression);
  }

  /// <summary>
  /// Extracts the specified criteres visite extration.
  /// </summary>
  /// <param name="criteresVisiteExtration">The criteres visite extration.</param>
  /// <returns>Task&lt;Visite&gt;.</returns>
  public async Task<Visite> Extract(CriteresVisiteExtraction criteresVisiteExtration)
  {
    // Extract and CancelExtract take the same criteria type and each returns the updated Visite.
    return await Post<CriteresVisiteExtraction, Visite>("/api/Visite/Extract", criteresVisiteExtration);
  }

  /// <summary>
  /// Listes the visite avec meuble.
  /// </summary>
  /// <param name="criteresVisiteAvecMeuble">The criteres visite avec meuble.</param>
  /// <returns>Task&lt;List&lt;VisiteListDTO&gt;&gt;.</returns>
  public async Task<List<VisiteListDTO>> GetListVisiteAvecMeuble(CriteresVisiteAvecMeuble criteresVisiteAvecMeuble)
  {
    // A POST is used so the criteria object can travel in the request body.
    return await Post<CriteresVisiteAvecMeuble, List<VisiteListDTO>>("/api/Visite/GetListVisiteAvecMeuble", criteresVisiteAvecMeuble);
  }

  /// <summary>
  /// Synchronizes the specified visite.
  /// </summary>
  /// <param name="CriteresVisiteSynchro">The criteres visite synchro.</param>
  /// <returns>Task&lt;Visite&gt;.</returns>
  public async Task<Visite> Synchronize(CriteresVisiteSynchro CriteresVisiteSynchro)
  {
    // The criteria object is posted and the server returns the resulting Visite.
    return await Post<CriteresVisiteSynchro, Visite>("/api/Visite/Synchronize", CriteresVisiteSynchro);
  }

  /// <summary>
  /// Gets the versions.
  /// </summary>
  /// <param name="criteresVisiteVersion">The criteres visite version.</param>
  /// <returns>Task&lt;List&lt;Visite&gt;&gt;.</returns>
  public async Task<List<Visite>> GetVersions(CriteresVisiteVersion criteresVisiteVersion)
  {
    // Returns a list of Visite objects, one per version the server sends back.
    return await Post<CriteresVisiteVersion, List<Visite>>("/api/Visite/GetVersions", criteresVisiteVersion);
  }

  /// <summary>
  /// Cancels the extract.
  /// </summary>
  /// <param name="critereVisiteExtration">The critere visite extration.</param>
  /// <returns>Task&lt;Visite&gt;.</returns>
  public async Task<Visite> CancelExtract(CriteresVisiteExtraction critereVisiteExtration)
  {
    // Takes the same criteria object that was used for Extract.
    return await Post<CriteresVisiteExtraction, Visite>("/api/Visite/CancelExtract", critereVisiteExtration);
  }

  /// <summary>
  /// Génère un numéro de dossier définitif
  /// </summary>
  /// <param name="visiteId"></param>
  /// <returns></returns>
  public async Task<Visite> GenererNumeroDossier(Guid visiteId)
  {
    // A GET here still returns the updated Visite, so the caller should keep the returned object.
    return await Get<Visite>($"/api/Visite/GenererNumeroDossier/{visiteId}");
  }

  /// <summary>
  /// Passage en version 1
  /// </summary>
  /// <param name="visiteId"></param>
  /// <returns></returns>
  public async Task<Visite> PasserVersionFinale(Guid visiteId)
  {
    // PasserVersionFinale and AnnulerVersionFinale are paired routes that each take only the visit
    // id.
    return await Get<Visite>($"/api/Visite/PasserVersionFinale/{visiteId}");
  }

  /// <summary>
  /// Passage en version des mise à jour
  /// </summary>
  /// <param name="visiteId"></param>
  /// <returns></returns>
  public async Task<Visite> AnnulerVersionFinale(Guid visiteId)
  {
    // Returns the Visite as the server leaves it after the call.
    return await Get<Visite>($"/api/Visite/AnnulerVersionFinale/{visiteId}");
  }

  /// <summary>
  /// Reclasse la visite
  /// </summary>
  /// <param name="visiteId"></param>
  /// <param name="grille"></param>
  /// <returns></returns>
  public async Task<Visite> Reclasser(Guid visiteId, eGrilleVisite grille)
  {
    // The grid is sent as its integer value, so reordering eGrilleVisite members changes what is
    // sent.
    return await Get<Visite>($"/api/Visite/Reclasser/{visiteId}/{(int)grille}");
  }

  /// <summary>
  /// Duplique la visite
  /// </summary>
  /// <param name="visiteId"></param>
  /// <param name="meubleId"></param>
  /// <returns></returns>
  public async Task<Visite> Dupliquer(Guid visiteId, Guid meubleId)
  {
    // The argument order must match the route: visit id first, then meuble id.
    return await Get<Visite>($"/api/Visite/Dupliquer/{visiteId}/{meubleId}");
  }

  /// <summary>
  /// Liste des visites selon ID mandataire et propriétaire
  /// </summary>
  /// <param name="critereVisiteProprietaireMandataire">Paramètres de la recherche</param>
  /// <returns></returns>
  public async Task<List<VisiteListDTO>> GetListVisiteProprietaireOuMandataire(CritereVisiteProprietaireMandataire critereVisiteProprietaireMandataire)
  {
    // The method name says ProprietaireOuMandataire while the route says MandataireOuProprietaire.
    return await Post<CritereVisiteProprietaireMandataire, List<VisiteListDTO>>("/api/Visite/GetListVisiteMandataireOuProprietaire", critereVisiteProprietaireMandataire);
  }
}
