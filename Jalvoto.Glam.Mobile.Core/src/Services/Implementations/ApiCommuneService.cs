/*
 * Wraps the Commune API: two searches that post the same criteria type to different routes, a
 * fetch by id, a save and a delete that returns an eErreurSuppression.
 */
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.DTO;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Mobile.Core.ViewModels;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Jalvoto.Glam.Mobile.Core.Services.Implementations
{
	public class ApiCommuneService : ApiServiceImpl<Commune>
	{
		public async Task<List<CInfoCommune>> RechercherCommune(CriteresCommune model)
		{
			return await Post<CriteresCommune, List<CInfoCommune>>("/api/Commune/RechercherCommune", model);
		}

		/// <summary>
		/// Same request body as RechercherCommune but posted to the postal-code search route.
		/// </summary>
		public async Task<List<CInfoCommune>> RechercherCodePostal(CriteresCommune model)
		{
			return await Post<CriteresCommune, List<CInfoCommune>>("/api/Commune/RechercherCommuneCodePostal", model);
		}


		public async Task<CInfoCommune> GetCommune(string CommuneId)
		{
			// The id string is appended to the route as is.
			return await Get<CInfoCommune>("/api/Commune/GetCommune/" + CommuneId);

		}

		public async Task<CInfoCommune> Enregister(CInfoCommune commune)
		{
			return await Post<CInfoCommune, CInfoCommune>($@"/api/Commune/EnregistrerCommune", commune);
		}

		public async Task<eErreurSuppression> Supprimer(string CommuneId)
		{
			// Deletion is requested with a GET, and the result is an eErreurSuppression rather
			// than a bool.
			return await Get<eErreurSuppression>($@"/api/Commune/Supprimer/" + CommuneId);
		}
	}
}
