/*
 * Saves an invoice by posting it to the Facturation API and returns the server's copy.
 */
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.DTO;
using Jalvoto.Glam.Models.DTO.Recherche;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Mobile.Core.ViewModels;
using System;
using System.Threading.Tasks;

namespace Jalvoto.Glam.Mobile.Core.Services.Implementations
{
	public class ApiFactureService : ApiServiceImpl<Meuble>
	{
		public async Task<FactureDTO> Enregistrer(FactureDTO factureDTO)
		{
			return await Post<FactureDTO, FactureDTO>($@"/api/Facturation/Enregistrer", factureDTO);
		}
	}
}
