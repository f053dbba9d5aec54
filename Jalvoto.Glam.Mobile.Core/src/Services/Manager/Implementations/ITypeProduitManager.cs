/*
 * Internal contract for TypeProduit records, with separate Creer and Enregistrer members that both
 * return a TypeProduit.
 */
using Jalvoto.Glam.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Jalvoto.Glam.Mobile.Core.Services.Manager.Implementations
{
    internal interface ITypeProduitManager
    {
        Task<TypeProduit> Enregistrer(TypeProduit oTypeProduit);
        Task<TypeProduit> Creer(TypeProduit oTypeProduit);
        Task<List<TypeProduit>> GetList();

        /// <summary>
        /// Deletion reports a bool, not an eErreurSuppression code.
        /// </summary>
        Task<bool> Supprimer(TypeProduit oTypeProduit);
    }
}
