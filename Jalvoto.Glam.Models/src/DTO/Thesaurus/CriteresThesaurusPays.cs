/*
 * Declares an empty class with no members.
 */
using Jalvoto.Glam.Models.DTO;



namespace Jalvoto.Glam.Models.DTO.Thesaurus
{
    public class CriteresThesaurusPays
    {
    }


}
