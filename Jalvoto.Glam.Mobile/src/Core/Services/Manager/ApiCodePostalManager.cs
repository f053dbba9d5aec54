using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.Enums;

namespace Jalvoto.Glam.Mobile.Core.Services.Manager
{
  /// <summary>
  /// Class ApiCodePostalManager.
  /// </summary>
  /// <seealso cref="Jalvoto.Glam.Mobile.Core.Services.Manager.Implementations.ICodePostalManager" />
  class ApiCodePostalManager : Implementations.ICodePostalManager
  {
    /// <summary>
    /// Enregistre la commune spécifiée.
    /// </summary>
    /// <param name="commune">The commune.</param>
    /// <returns>Task&lt;CInfoCommune&gt;.</returns>
    public async Task<CInfoCommune> Enregistrer(CInfoCommune commune)
    {
      // A new ApiCodePostalService is created for every call; the method it calls is spelled
      // Enregister.
      return await new Jalvoto.Glam.Mobile.Core.Services.Implementations.ApiCodePostalService().Enregister(commune);
    }

    /// <summary>
    /// Supprime la commune spécifiée
    /// </summary>
    /// <param name="commune">The commune.</param>
    /// <returns>Task&lt;eErreurSuppression&gt;.</returns>
    public async Task<eErreurSuppression> Supprimer(CInfoCommune commune)
    {
      // Only the ID and CodePostal of the commune are sent.
      return await new Jalvoto.Glam.Mobile.Core.Services.Implementations.ApiCodePostalService().Supprimer(commune.ID, commune.CodePostal);
    }
  }
}
