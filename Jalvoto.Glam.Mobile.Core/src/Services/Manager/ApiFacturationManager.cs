/*
 * Invoice operations against the REST API. Listing, fetching and deleting go straight through the
 * shared APIClient to /api/Facturation routes, while saving goes through ApiFactureService after
 * session values are filled in.
 */
using Jalvoto.Glam.Mobile.Core.Services.Implementations;
using Jalvoto.Glam.Mobile.Core.ViewModels;
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.DTO;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Jalvoto.Glam.Mobile.Core.Services.Manager
{
    public class ApiFacturationManager: BaseManager
    {
        public async Task<List<FactureListDTO>> GetList(CriteresFacture critereFacture)
        {
            return await ApplicationViewModel.Instance.APIClient.PostAsync<CriteresFacture, List<FactureListDTO>>("/api/Facturation/GetList", critereFacture);
        }

        public async Task<FactureDTO> Get(Guid FactureId)
        {
            return await ApplicationViewModel.Instance.APIClient.GetAsync<FactureDTO>("/api/Facturation/Get/" + FactureId.ToString());
        }

        public async Task<FactureDTO> Enregistrer(FactureDTO factureDto)
        {
            factureDto.MeubMAJUtilisateur = ApplicationViewModel.Instance.Session.User.UtilNom;
            // A null or empty organism ID is replaced by the session organism; any other value is
            // kept.
            if (!factureDto.OrganismeID.HasValue|| factureDto.OrganismeID == Guid.Empty)
                factureDto.OrganismeID = ApplicationViewModel.Instance.Session.OrganismeID;

            return await new ApiFactureService().Enregistrer(factureDto);
           }

        public async Task Delete(Guid FactureId)
        {
            // Deletion posts a FactureDTO that carries only FactureID, and the bool the API
            // returns is not used.
            await ApplicationViewModel.Instance.APIClient.PostAsync<FactureDTO, bool>("/api/Facturation/Supprimer/", new FactureDTO ()
            {
                 FactureID = FactureId
            });
        }
    }
}
