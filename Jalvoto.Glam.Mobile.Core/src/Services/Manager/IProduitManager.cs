/*
 * Internal contract exposing only asynchronous Produit deletion, which reports its outcome as an
 * eErreurSuppression value.
 */
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.Enums;
using System.Threading.Tasks;

namespace Jalvoto.Glam.Mobile.Core.Services.Manager
{
    interface IProduitManager
    {
        Task<eErreurSuppression> Supprimer(Produit oProduit);
    }
}
