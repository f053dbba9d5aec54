/*
 * Internal contract to save or delete a CInfoCommune asynchronously. Saving returns a
 * CInfoCommune, and deletion returns an eErreurSuppression code.
 */
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.Base;
using Jalvoto.Glam.Models.Enums;
using System.Threading.Tasks;

namespace Jalvoto.Glam.Mobile.Core.Services.Manager.Implementations
{
    internal interface ICodePostalManager
    {
        Task<CInfoCommune> Enregistrer(CInfoCommune commune);
        Task<eErreurSuppression> Supprimer(CInfoCommune commune);
    }
}
