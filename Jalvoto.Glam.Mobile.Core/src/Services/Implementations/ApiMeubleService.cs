/*
 * Client for the Meuble API. It covers search, extraction and cancelling it, synchronisation,
 * deletion, fetching by id, and lists per contact, including furniture with visits for invoicing.
 * Every call forwards to the inherited Get or Post helper with a fixed route.
 */
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.DTO;
using Jalvoto.Glam.Models.DTO.Meuble;
using Jalvoto.Glam.Models.DTO.Recherche;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Mobile.Core.ViewModels;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Jalvoto.Glam.Mobile.Core.Services.Implementations
{
	public class ApiMeubleService : ApiServiceImpl<Meuble>
	{
		public async Task<List<MeubleListDTO>> RechercherMeuble(CriteresMeuble model)
		{
			return await Post<CriteresMeuble, List<MeubleListDTO>>("/api/Meuble/RechercherMeuble", model);
		}

		public async Task<Meuble> Extract(CriteresMeubleExtraction criteresMeubleExtration)
		{
			return await Post<CriteresMeubleExtraction, Meuble>($@"/api/Meuble/Extract", criteresMeubleExtration);
		}

		public async Task<List<Meuble>> GetListAvecContact(CriteresListeMeubeAvecContact criteresListeMeubeAvecContact)
		{
			// Only ContactId is taken from the criteria object and appended to the route.
			return await Get<List<Meuble>>($@"{"/api/Meuble/GetListAvecContact"}/{criteresListeMeubeAvecContact.ContactId}");
		}

		public async Task<Meuble> GetMeuble(Guid meubleID)
		{
			return await Get<Meuble>($@"{"/api/Meuble/GetMeuble"}/{meubleID}");
		}

		/// <summary>
		/// Deletion is sent as a POST of a criteria object, and the result is an
		/// eErreurSuppression.
		/// </summary>
		public async Task<eErreurSuppression> Supprimer(CriteresMeubleSuppression CriteresMeubleSuppression)
		{
			return await Post<CriteresMeubleSuppression, eErreurSuppression>($@"/api/Meuble/Supprimer", CriteresMeubleSuppression);
		}

		public async Task<Meuble> Enregistrer(Meuble oMeuble)
		{
			return await Post<Meuble, Meuble>($@"/api/Meuble/Enregistrer", oMeuble);
		}

		public async Task<Meuble> Synchronize(CriteresMeubleSynchro CriteresMeubleSynchro)
		{
			return await Post<CriteresMeubleSynchro, Meuble>($@"/api/Meuble/Synchronize", CriteresMeubleSynchro);
		}

		public async Task<Meuble> CancelExtract(CriteresMeubleExtraction critereMeubleExtration)
		{
			return await Post<CriteresMeubleExtraction, Meuble>($@"/api/Meuble/CancelExtract", critereMeubleExtration);
		}

		public async Task<List<FactureMeubleDto>> GetListAvecVisitesPourContact(Guid contactIDProprietaire, Guid contactIDMandataire)
		{
			// Both Guids go into the path, the owner contact first and then the agent contact;
			// swapping the arguments changes the request.
			return await Get<List<FactureMeubleDto>>($@"{"/api/Meuble/GetListAvecVisitesPourContact"}/{contactIDProprietaire}/{contactIDMandataire}");
		}
	}
}
