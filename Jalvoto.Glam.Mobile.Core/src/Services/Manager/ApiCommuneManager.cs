/*
 * Commune manager that forwards each call to a fresh ApiCommuneService. For the two search methods
 * it first builds a CriteresCommune from the given postal code and name.
 */
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.DTO;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Mobile.Core.Services.Implementations;
using Jalvoto.Glam.Mobile.Core.Services.Manager.Implementations;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Jalvoto.Glam.Mobile.Core.Services.Manager
{
    internal class ApiCommuneManager: Implementations.ICommuneManager
    {
        public async Task<CInfoCommune> GetCommune(string CommuneId)
        {
            return await new ApiCommuneService().GetCommune(CommuneId);          

        }

        public async Task<List<CInfoCommune>> GetCodePostal(string cp)
        {
            // Only the postal code is set; the other criteria fields keep their defaults.
            CriteresCommune critere = new CriteresCommune
            {
                CodePostal = cp,
            };
            var listcommune = await new ApiCommuneService().RechercherCodePostal(critere);
          
            return listcommune;           
        }
        
        /// <summary>
        /// Postal code and name go together in one criteria object, which is sent to
        /// RechercherCommune rather than RechercherCodePostal.
        /// </summary>
        public async Task<List<CInfoCommune>> GetInfosCommune(string cp,string Nom)
        {
            CriteresCommune critere = new CriteresCommune
            {
                CodePostal = cp,
                nom   = Nom,
            };
            var listcommune = await new ApiCommuneService().RechercherCommune(critere);
 
            return listcommune;
        }
        public async Task<CInfoCommune> Enregistrer(CInfoCommune commune)
        {
           return await new ApiCommuneService().Enregister(commune);
        }
        
        public async Task<eErreurSuppression> Supprimer(CInfoCommune commune)
        {
            // As with postal codes, deletion sends only the ID.
            return await new ApiCommuneService().Supprimer(commune.ID);           
        }
    }
}
