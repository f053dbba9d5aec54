/*
 * Deletes a product by wrapping its ProduitID in a CriteresProduitSuppression and passing it to a
 * new ApiProduitService. The service's eErreurSuppression result is returned unchanged.
 */
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.DTO;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Mobile.Core.Services.Implementations;
using System.Threading.Tasks;

namespace Jalvoto.Glam.Mobile.Core.Services.Manager
{
    class ApiProduitManager : IProduitManager
    {
        public async Task<eErreurSuppression> Supprimer(Produit oProduit)
        {
            var critere = new CriteresProduitSuppression { ProduitId = oProduit.ProduitID};
            return await new ApiProduitService().Supprimer(critere);
        }
    }
}
