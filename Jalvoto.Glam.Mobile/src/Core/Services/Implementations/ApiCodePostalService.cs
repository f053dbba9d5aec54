/*
 * Saves a postal code for a commune by posting it. Removes one by a GET whose path carries the
 * commune and postal code ids, returning an eErreurSuppression result.
 */
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.Enums;

namespace Jalvoto.Glam.Mobile.Core.Services.Implementations;

public class ApiCodePostalService : ApiServiceImpl<CodePostal>
{
    public async Task<CInfoCommune> Enregister(CInfoCommune commune)
    {
        return await Post<CInfoCommune, CInfoCommune>($"{"/api/CodePostal/EnregistrerCodePostal"}", commune);
    }

    public async Task<eErreurSuppression> Supprimer(string CommuneId, string CodePostalId)
    {
        return await Get<eErreurSuppression>($"{"/api/CodePostal/Supprimer"}/{CommuneId}/{CodePostalId}");
    }
}
