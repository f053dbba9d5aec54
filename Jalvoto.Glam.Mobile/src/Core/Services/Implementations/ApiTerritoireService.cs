using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.DTO;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Mobile.Core.ViewModels;

namespace Jalvoto.Glam.Mobile.Core.Services.Implementations;

/// <summary>
/// Class ApiTerritoireService.
/// </summary>
/// <seealso cref="ApiServiceImpl&lt;Territoire&gt;" />
public class ApiTerritoireService : ApiServiceImpl<Territoire>
{
  /// <summary>
  /// Recherchers the territoire.
  /// </summary>
  /// <param name="model">The model.</param>
  /// <returns></returns>
  public async Task<List<Territoire>> RechercherTerritoire(CriteresTerritoire model)
  {
    // The result is the Territoire list directly, with no list DTO in between.
    return await Post<CriteresTerritoire, List<Territoire>>("/api/Territoire/RechercherTerritoire", model);
  }

  /// <summary>
  /// Deletes the specified CriteresTerritoireSuppression.
  /// </summary>
  /// <param name="criteresTerritoireSuppression">The critere Territoire suppression.</param>
  /// <returns>Task&lt;eErreurSuppression&gt;.</returns>
  public async Task<eErreurSuppression> Supprimer(CriteresTerritoireSuppression criteresTerritoireSuppression)
  {
    // The outcome is returned as eErreurSuppression, as in the other services' Supprimer methods.
    return await Post<CriteresTerritoireSuppression, eErreurSuppression>("/api/Territoire/Supprimer", criteresTerritoireSuppression);
  }
}
