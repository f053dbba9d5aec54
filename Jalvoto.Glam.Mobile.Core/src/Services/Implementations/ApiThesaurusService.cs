/*
 * Thesaurus API client with one method, which hands country search criteria to the inherited Post
 * helper on the RechercherPays route and returns the matching thesaurus entries.
 */
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.DTO;
using Jalvoto.Glam.Models.DTO.Thesaurus;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Jalvoto.Glam.Mobile.Core.Services.Implementations
{
    public class ApiThesaurusService : ApiServiceImpl<Thesaurus>
    {
        public async Task<List<Thesaurus>> RecherchePays(CriteresThesaurusPays model)
        {
            return await Post<CriteresThesaurusPays, List<Thesaurus>>("/api/Thesaurus/RechercherPays", model);
        }
    }
}
