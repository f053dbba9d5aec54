/*
 * Saves thesaurus entries and searches countries by delegating to ApiThesaurusService. A new
 * service instance is created for each call.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Mobile.Core.Services.Implementations;
using Jalvoto.Glam.Mobile.Core.Services.Manager.Implementations;
using Jalvoto.Glam.Models.DTO.Thesaurus;

namespace Jalvoto.Glam.Mobile.Core.Services.Manager
{

    class ApiThesaurus : BaseManager, IThesaurusManager
    {

        public async Task<Thesaurus> Enregistrer(Thesaurus oThesaurus)
        {
            // An id of 0 means the entry is new: it is created and the returned ThesaurusID is
            // copied onto the caller's object. Any other id triggers an update, and the same
            // object is returned in both cases.
            if (oThesaurus.ThesaurusID == 0)
            {
                var result = await new ApiThesaurusService().ApiCreate(oThesaurus);
                oThesaurus.ThesaurusID = result.ThesaurusID;
            }
            else
            {
                await new ApiThesaurusService().ApiUpdate(oThesaurus);
            }

            return oThesaurus;
        }

        public async Task<List<Thesaurus>> RecherchePays(CriteresThesaurusPays criteresThesaurusPays)
        {
            // The incoming criteria are forwarded as given.
            return await new ApiThesaurusService().RecherchePays(criteresThesaurusPays);
        }
    }
}
