/*
 * Saves, searches, fetches and deletes territoires by delegating to API services.
 * ApiServiceImpl<Territoire> handles generic create, update and get, and ApiTerritoireService
 * handles search and deletion. The manager has no fields of its own, and it creates a new service
 * object for each call.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.DTO;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Mobile.Core.Services.Implementations;
using Jalvoto.Glam.Mobile.Core.Services.Manager.Implementations;

namespace Jalvoto.Glam.Mobile.Core.Services.Manager
{
    class ApiTerritoireManager : BaseManager, ITerritoireManager
    {
        public async Task<Territoire> Enregistrer(Territoire oTerritoire)
        {
            // An empty Guid marks a territoire that is not yet stored, so it gets a creation date
            // and is created; any other id causes an update.
            if (oTerritoire.TerritoireID == Guid.Empty)
            {
                oTerritoire.TerriDateCreation = DateTime.Now;
                var result = await new ApiServiceImpl<Territoire>().ApiCreate(oTerritoire);
                // Only the id assigned by the server is copied back, and the caller's own object
                // is returned rather than the server result.
                oTerritoire.TerritoireID = result.TerritoireID;
            }
            else
            {
                await new ApiServiceImpl<Territoire>().ApiUpdate(oTerritoire);
            }

            return oTerritoire;
        }

        public Task<List<Territoire>> GetList(CriteresTerritoire criteres)
        {
            // The service's task is returned without being awaited here, so any failure shows up
            // when the caller awaits it.
            var territoires = new ApiTerritoireService().RechercherTerritoire(criteres);
            return territoires;
        }

        public async Task<Territoire> GetTerritoire(Guid territoire)
        {
            return await new ApiServiceImpl<Territoire>().ApiGet(territoire.ToString());
        }

        public async Task<eErreurSuppression> Supprimer(Territoire oTerritoire)
        {
            var critere = new CriteresTerritoireSuppression { TerritoireId = oTerritoire.TerritoireID };
            return await new ApiTerritoireService().Supprimer(critere);
        }
    }
}
