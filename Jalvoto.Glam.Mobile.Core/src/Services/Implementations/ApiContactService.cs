/*
 * Client for the Contact API. It covers paged search with a separate total count, extraction and
 * cancelling it, synchronisation, deletion, fetching by id, the list of tourist offices, and
 * saving. Every call forwards to the inherited Get or Post helper.
 */
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.DTO;
using Jalvoto.Glam.Models.DTO.Recherche;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Mobile.Core.ViewModels;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Jalvoto.Glam.Mobile.Core.Services.Implementations
{
	public class ApiContactService : ApiServiceImpl<Contact>
	{
		/// <summary>
		/// Posts to the same route as RechercherContact, so both return the same results for the
		/// same criteria.
		/// </summary>
		public async Task<List<ContactDTO>> ListerContact(CriteresContact model)
		{
			return await Post<CriteresContact, List<ContactDTO>>("/api/Contact/RechercherContact", model);
		}

		public async Task<List<ContactDTO>> RechercherContact(CriteresContact model)
		{
			return await Post<CriteresContact, List<ContactDTO>>("/api/Contact/RechercherContact", model);
		}

		/// <summary>
		/// Returns the total number of matches for the criteria, for example the criteria built by
		/// SearchPrestatataireViewModel.ToDto. The result lets callers work out how many pages of
		/// PageSize results exist.
		/// </summary>
		public async Task<int> RechercherContactTotalResult(CriteresContact model)
		{
			return await Post<CriteresContact, int>("/api/Contact/RechercherContactTotalResult", model);
		}

		public async Task<Contact> Extract(CriteresContactExtraction criteresContactExtration)
		{
			return await Post<CriteresContactExtraction, Contact>($@"/api/Contact/Extract", criteresContactExtration);
		}

		public async Task<Contact> CancelExtract(CriteresContactExtraction criteresContactExtration)
		{
			return await Post<CriteresContactExtraction, Contact>($@"/api/Contact/CancelExtract", criteresContactExtration);
		}

		public async Task<Contact> Synchronize(CriteresContactSynchro CriteresContactSynchro)
		{
			return await Post<CriteresContactSynchro, Contact>($@"/api/Contact/Synchronize", CriteresContactSynchro);
		}

		/// <summary>
		/// Deletion is sent as a POST of a criteria object, and the result is an
		/// eErreurSuppression.
		/// </summary>
		public async Task<eErreurSuppression> Supprimer(CriteresContactSuppression CriteresContactSuppression)
		{
			return await Post<CriteresContactSuppression, eErreurSuppression>($@"/api/Contact/Supprimer", CriteresContactSuppression);
		}

		public async Task<Contact> GetContact(Guid ContactId)
		{
			return await Get<Contact>($@"{"/api/Contact/GetContact"}/{ContactId}");
		}

		public async Task<List<Contact>> GetOTs()
		{
			return await Get<List<Contact>>("/api/Contact/GetOfficesDeTourisme/");
		}

		public async Task<Contact> Enregistrer(Contact oContact)
		{
			return await Post<Contact, Contact>($@"/api/Contact/Enregistrer", oContact);
		}
	}
}
