using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.DTO;
using Jalvoto.Glam.Models.DTO.Thesaurus;
using Jalvoto.Glam.Mobile.Core.ViewModels;

namespace Jalvoto.Glam.Mobile.Core.Services.Implementations;

/// <summary>
/// Class ApiThesaurusService.
/// </summary>
/// <seealso cref="ApiServiceImpl&lt;Thesaurus&gt;" />
public class ApiThesaurusService : ApiServiceImpl<Jalvoto.Glam.Models.Thesaurus>
{
  /// <summary>
  /// Recherchers the pays.
  /// </summary>
  /// <param name="model">The model.</param>
  /// <returns></returns>
  public async Task<List<Jalvoto.Glam.Models.Thesaurus>> RecherchePays(CriteresThesaurusPays model)
  {
    // The method is named RecherchePays but posts to the RechercherPays route; the two names
    // differ.
    return await Post<CriteresThesaurusPays, List<Jalvoto.Glam.Models.Thesaurus>>("/api/Thesaurus/RechercherPays", model);
  }
}
