/*
 * Internal contract for Territoire records: asynchronous save, criteria-based listing, lookup by
 * Guid, and deletion returning an eErreurSuppression code.
 */
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.DTO;
using Jalvoto.Glam.Models.Enums;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Jalvoto.Glam.Mobile.Core.Services.Manager.Implementations
{
    internal interface ITerritoireManager
    {
        Task<Territoire> Enregistrer(Territoire oTerritoire);
        /// <summary>
        /// GetList returns full Territoire entities rather than a list DTO.
        /// </summary>
        Task<List<Territoire>> GetList(CriteresTerritoire criteres);
        Task<eErreurSuppression> Supprimer(Territoire oTerritoire);
        Task<Territoire> GetTerritoire(System.Guid territoire);
    }
}
