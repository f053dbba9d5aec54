/*
 * Saves an invoice by posting a FactureDTO to the Facturation endpoint and returns the FactureDTO
 * sent back.
 */
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.DTO;
using Jalvoto.Glam.Mobile.Core.ViewModels;

namespace Jalvoto.Glam.Mobile.Core.Services.Implementations;

public class ApiFactureService : ApiServiceImpl<Meuble>
{

    public async Task<FactureDTO> Enregistrer(FactureDTO factureDTO)
    {
        return await Post<FactureDTO, FactureDTO>($"{"/api/Facturation/Enregistrer"}", factureDTO);
    }






}
