/*
 * Requests the cached reference data of one organisation through the shared application API
 * client, posting with no body to a path that ends in the organisation id.
 */
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.DTO;
using Jalvoto.Glam.Mobile.Core.ViewModels;
using System;
using System.Threading.Tasks;

namespace Jalvoto.Glam.Mobile.Core.Services.Implementations;

public class ApiCacheService : ApiServiceImpl<CInfoCache>
{
    public async Task<CInfoCache> LoadData(Guid OrganisationId)
    {
        return await ApplicationViewModel.Instance.APIClient.PostAsync<CInfoCache, CInfoCache>("/api/InfoCache/LoadData/" + OrganisationId.ToString(), null);
    }
}
