/*
 * Requests statistics by POSTing the given CritereStatsDto to /api/Stats/GenererStatistiques
 * through the shared APIClient. It returns the list of StatsDto the server sends back.
 */
using Jalvoto.Glam.Models.DTO.Stats;
using Jalvoto.Glam.Mobile.Core.ViewModels;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Jalvoto.Glam.Mobile.Core.Services.Manager
{
    class ApiStatsManager :BaseManager
    {
        public async Task<List<StatsDto>> GenererStatistiques(CritereStatsDto critereStatsDto)
        {
            return await ApplicationViewModel.Instance.APIClient.PostAsync<CritereStatsDto, List<StatsDto>>("/api/Stats/GenererStatistiques", critereStatsDto);
        }
    }
}
