/*
 * Client for the territory API routes. Each method hands its criteria object to the inherited Post
 * helper with a fixed route under /api/Territoire, typed by request and response, and awaits the
 * result.
 */
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.DTO;
using Jalvoto.Glam.Models.Enums;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Jalvoto.Glam.Mobile.Core.Services.Implementations
{
    public class ApiTerritoireService : ApiServiceImpl<Territoire>
    {
        public async Task<List<Territoire>> RechercherTerritoire(CriteresTerritoire model)
        {
            return await Post<CriteresTerritoire, List<Territoire>>("/api/Territoire/RechercherTerritoire", model);
        }

        /// <summary>
        /// The deletion outcome is returned as an eErreurSuppression value.
        /// </summary>
        public async Task<eErreurSuppression> Supprimer(CriteresTerritoireSuppression criteresTerritoireSuppression)
        {
            return await Post<CriteresTerritoireSuppression, eErreurSuppression>("/api/Territoire/Supprimer", criteresTerritoireSuppression);
        }
    }
}
