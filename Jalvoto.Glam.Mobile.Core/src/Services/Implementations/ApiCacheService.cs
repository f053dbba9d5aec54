/*
 * Loads the cache data of one organisation by posting an empty body to an endpoint that has the
 * organisation id in its path.
 */
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.DTO;
using Jalvoto.Glam.Mobile.Core.ViewModels;
using System;
using System.Threading.Tasks;

namespace Jalvoto.Glam.Mobile.Core.Services.Implementations
{
	public class ApiCacheService : ApiServiceImpl<CInfoCache>
	{
		public async Task<CInfoCache> LoadData(Guid OrganisationId)
		{
			// Calls the shared API client directly rather than the inherited Post helper, with
			// null as the body.
			return await ApplicationViewModel.Instance.APIClient.PostAsync<CInfoCache, CInfoCache>($@"/api/InfoCache/LoadData/" + OrganisationId.ToString(), null);
		}
	}
}
