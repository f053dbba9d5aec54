/*
 * Internal contract to save a Thesaurus entry and to search with CriteresThesaurusPays, returning
 * a list of Thesaurus objects.
 */
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.DTO.Thesaurus;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Jalvoto.Glam.Mobile.Core.Services.Manager.Implementations
{
    internal interface IThesaurusManager
    {
        Task<Thesaurus> Enregistrer(Thesaurus oThesaurus);
        Task<List<Thesaurus>> RecherchePays(CriteresThesaurusPays criteresThesaurusPays);
    }
}
