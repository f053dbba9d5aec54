/*
 * Saves and deletes postal codes of a commune through the CodePostal API.
 */
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.DTO;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Mobile.Core.ViewModels;
using System;
using System.Threading.Tasks;

namespace Jalvoto.Glam.Mobile.Core.Services.Implementations
{
	public class ApiCodePostalService : ApiServiceImpl<CodePostal>
	{
		public async Task<CInfoCommune> Enregister(CInfoCommune commune)
		{
			return await Post<CInfoCommune, CInfoCommune>($@"/api/CodePostal/EnregistrerCodePostal", commune);
		}

		public async Task<eErreurSuppression> Supprimer(string CommuneId, string CodePostalId)
		{
			// Both ids are joined into the path as given, so the commune id comes first and then
			// the postal code id. The deletion result comes back from a GET.
			return await Get<eErreurSuppression>($@"/api/CodePostal/Supprimer/" + CommuneId + "/" + CodePostalId);
		}
	}
}
