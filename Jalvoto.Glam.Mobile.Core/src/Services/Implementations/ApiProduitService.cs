/*
 * Deletes a product by posting a criteria object, and returns an eErreurSuppression.
 */
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.DTO;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Mobile.Core.ViewModels;
using System;
using System.Threading.Tasks;

namespace Jalvoto.Glam.Mobile.Core.Services.Implementations
{
	public class ApiProduitService : ApiServiceImpl<Produit>
	{
		public async Task<eErreurSuppression> Supprimer(CriteresProduitSuppression criteresProduitSuppression)
		{
			return await Post<CriteresProduitSuppression, eErreurSuppression>($@"/api/Produit/Supprimer", criteresProduitSuppression);
		}
	}
}
