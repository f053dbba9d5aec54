/*
 * Thin client for ranking (Classement) endpoints. Each method forwards to the inherited Get or
 * Post helper with a fixed route. Synchronize and CancelExtract call Meuble routes and return a
 * Meuble.
 */
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.DTO;
using Jalvoto.Glam.Mobile.Core.ViewModels;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Jalvoto.Glam.Mobile.Core.Services.Implementations
{
	public class ApiClassementService : ApiServiceImpl<Classement>
	{
		public async Task<List<Classement>> GetListAvecMeuble(CriteresListeClassementAvecMeuble criteresListeClassementAvecMeuble)
		{

			// Only MeubleID is taken from the criteria object and appended to the route.
			return await Get<List<Classement>>($@"{"/api/Classement/GetListAvecMeuble"}/{criteresListeClassementAvecMeuble.MeubleID}");
		}

		public async Task<Classement> GetClassement(Guid classementID)
		{
			return await Get<Classement>($@"{"/api/Classement/GetClassement"}/{classementID}");
		}

		public async Task<Classement> Enregistrer(Classement oClassement)
		{
			return await Post<Classement, Classement>($@"/api/Classement/Enregistrer", oClassement);
		}

		/// <summary>
		/// Posts to the same Meuble synchronisation route used by ApiMeubleService.Synchronize.
		/// </summary>
		public async Task<Meuble> Synchronize(CriteresMeubleSynchro CriteresMeubleSynchro)
		{
			return await Post<CriteresMeubleSynchro, Meuble>($@"/api/Meuble/Synchronize", CriteresMeubleSynchro);
		}

		public async Task<Meuble> CancelExtract(CriteresMeubleExtraction critereMeubleExtration)
		{
			return await Post<CriteresMeubleExtraction, Meuble>($@"/api/Meuble/CancelExtract", critereMeubleExtration);
		}
	}
}
