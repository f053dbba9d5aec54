/*
 * Declares one internal async delete for Produit that returns an eErreurSuppression code.
 */
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.Enums;

namespace Jalvoto.Glam.Mobile.Core.Services.Manager
{
    internal interface IProduitManager
    {
        Task<eErreurSuppression> Supprimer(Produit oProduit);
    }
}
