/*
 * Declares an async save of a Thesaurus and a search that returns a Thesaurus list from
 * CriteresThesaurusPays criteria.
 */
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.DTO.Thesaurus;

namespace Jalvoto.Glam.Mobile.Core.Services.Manager.Implementations;

interface IThesaurusManager
{
    Task<Thesaurus> Enregistrer(Thesaurus oThesaurus);

    Task<List<Thesaurus>> RecherchePays(CriteresThesaurusPays criteresThesaurusPays);
}
