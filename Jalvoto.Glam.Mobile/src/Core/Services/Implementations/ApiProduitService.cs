using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.DTO;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Mobile.Core.ViewModels;

namespace Jalvoto.Glam.Mobile.Core.Services.Implementations;

/// <summary>
/// Class ApiProduitService.
/// </summary>
/// <seealso cref="ApiServiceImpl&lt;Produit&gt;" />
public class ApiProduitService : ApiServiceImpl<Produit>
{
  /// <summary>
  /// Deletes the specified critere produit suppression.
  /// </summary>
  /// <param name="criteresProduitSuppression">The critere produit suppression.</param>
  /// <returns>Task&lt;eErreurSuppression&gt;.</returns>
  public async Task<eErreurSuppression> Supprimer(CriteresProduitSuppression criteresProduitSuppression)
  {
    // The deletion outcome comes back as an eErreurSuppression value instead of a boolean.
    return await Post<CriteresProduitSuppression, eErreurSuppression>("/api/Produit/Supprimer", criteresProduitSuppression);
  }

}
