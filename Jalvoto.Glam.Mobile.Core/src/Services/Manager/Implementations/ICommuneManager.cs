/*
 * Internal contract for CInfoCommune records that repeats the save and delete members of
 * ICodePostalManager and adds lookups.
 */
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.Base;
using Jalvoto.Glam.Models.Enums;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Jalvoto.Glam.Mobile.Core.Services.Manager.Implementations
{
    internal interface ICommuneManager
    {
        Task<CInfoCommune> Enregistrer(CInfoCommune commune);
        Task<eErreurSuppression> Supprimer(CInfoCommune commune);
        /// <summary>
        /// GetCommune returns a single record keyed by a string id, while both postal-code lookups
        /// return lists.
        /// </summary>
        Task<CInfoCommune> GetCommune(string communeID);
        Task<List<CInfoCommune>> GetCodePostal(string cp);
        Task<List<CInfoCommune>> GetInfosCommune(string cp, string Nom);
    }
}
