using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.DTO;
using Jalvoto.Glam.Models.DTO.Meuble;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Mobile.Core.ViewModels;

namespace Jalvoto.Glam.Mobile.Core.Services.Implementations;

/// <summary>
/// Class ApiMeubleService.
/// </summary>
/// <seealso cref="ApiServiceImpl&lt;Meuble&gt;" />
public class ApiMeubleService : ApiServiceImpl<Meuble>
{
  /// <summary>
  /// Recherchers the meuble.
  /// </summary>
  /// <param name="model">The model.</param>
  /// <returns>Task&lt;List&lt;MeubleListDTO&gt;&gt;.</returns>
  public async Task<List<MeubleListDTO>> RechercherMeuble(CriteresMeuble model)
  {
    // The route is a literal rooted at "/api/Meuble", so it does not follow the type name the way
    // ApiCreate or ApiGet do; renaming Meuble leaves this call untouched.
    return await Post<CriteresMeuble, List<MeubleListDTO>>("/api/Meuble/RechercherMeuble", model);
  }

  /// <summary>
  /// Extracts the specified criteres meuble extration.
  /// </summary>
  /// <param name="criteresMeubleExtration">The criteres meuble extration.</param>
  /// <returns>Task&lt;Meuble&gt;.</returns>
  public async Task<Meuble> Extract(CriteresMeubleExtraction criteresMeubleExtration)
  {
    // The result is a Meuble, so the caller gets back the record the server returns rather than a
    // status code.
    return await Post<CriteresMeubleExtraction, Meuble>("/api/Meuble/Extract", criteresMeubleExtration);
  }

  /// <summary>
  /// Liste des meubles d'un contact'
  /// </summary>
  /// <param name="criteresListeMeubeAvecContact">Critère des meubles selon le contact</param>
  /// <returns></returns>
  public async Task<List<Meuble>> GetListAvecContact(CriteresListeMeubeAvecContact criteresListeMeubeAvecContact)
  {
    // Only ContactId from the criteria object goes into the path; any other property it carries is
    // not sent.
    return await Get<List<Meuble>>($"/api/Meuble/GetListAvecContact/{criteresListeMeubeAvecContact.ContactId}");
  }

  /// <summary>
  /// Gets the meuble.
  /// </summary>
  /// <param name="meubleID">The meuble identifier.</param>
  /// <returns>Meuble.</returns>
  public async Task<Meuble> GetMeuble(Guid meubleID)
  {
    // A Guid in an interpolated string formats with hyphens, for example
    // 0f8fad5b-d9cb-469f-a165-70867728950e.
    return await Get<Meuble>($"/api/Meuble/GetMeuble/{meubleID}");
  }

  /// <summary>
  /// Delete the specifed Meuble.
  /// </summary>
  /// <param name="CriteresMeubleSuppression">Critere de la suppression.</param>
  /// <returns>Task&lt;eErreurSuppression&gt;.</returns>
  public async Task<eErreurSuppression> Supprimer(CriteresMeubleSuppression CriteresMeubleSuppression)
  {
    // The server's answer comes back as an eErreurSuppression value, so a refused delete reaches
    // the caller as a value rather than as an exception raised here.
    return await Post<CriteresMeubleSuppression, eErreurSuppression>("/api/Meuble/Supprimer", CriteresMeubleSuppression);
  }

  /// <summary>
  /// Enregistrers the specified o meuble.
  /// </summary>
  /// <param name="oMeuble">The o meuble.</param>
  /// <returns>Task&lt;Meuble&gt;.</returns>
  public async Task<Meuble> Enregistrer(Meuble oMeuble)
  {
    // The same endpoint is used whatever state the Meuble is in; the returned object should
    // replace the local copy.
    return await Post<Meuble, Meuble>("/api/Meuble/Enregistrer", oMeuble);
  }

  /// <summary>
  /// Synchronizes the specified o meuble.
  /// </summary>
  /// <param name="CriteresMeubleSynchro">The o meuble.</param>
  /// <returns>Task&lt;Meuble&gt;.</returns>
  public async Task<Meuble> Synchronize(CriteresMeubleSynchro CriteresMeubleSynchro)
  {
    // The criteria object is posted whole, and the server replies with the resulting Meuble.
    return await Post<CriteresMeubleSynchro, Meuble>("/api/Meuble/Synchronize", CriteresMeubleSynchro);
  }

  /// <summary>
  /// Cancels the extract.
  /// </summary>
  /// <param name="critereMeubleExtration">The critere meuble extration.</param>
  /// <returns>Task&lt;Meuble&gt;.</returns>
  public async Task<Meuble> CancelExtract(CriteresMeubleExtraction critereMeubleExtration)
  {
    // CancelExtract uses the same criteria type as Extract, so an object built for Extract can be
    // passed here as is.
    return await Post<CriteresMeubleExtraction, Meuble>("/api/Meuble/CancelExtract", critereMeubleExtration);
  }

  /// <summary>
  /// Gets the list avec visites pour contact.
  /// </summary>
  /// <param name="contactIDProprietaire">The id.</param>
  /// <param name="contactIDMandataire">The id mandataire.</param>
  /// <returns>List&lt;FactureMeubleDto&gt;.</returns>
  public async Task<List<FactureMeubleDto>> GetListAvecVisitesPourContact(Guid contactIDProprietaire, Guid contactIDMandataire)
  {
    // Both identifiers are required path segments, and their order must match the route: owner
    // first, then agent.
    return await Get<List<FactureMeubleDto>>($"/api/Meuble/GetListAvecVisitesPourContact/{contactIDProprietaire}/{contactIDMandataire}");
  }
}
