/*
 * Attribute marking a property as a search filter; it carries the target field name, the
 * comparison operator and a specific flag, which FilterHelper copies into each FiltreDTO.
 */
using Jalvoto.Glam.Models.DTO;

namespace Jalvoto.Glam.Mobile.Core.Attributes
{

    public class FilterAttribute : Attribute
    {
        public FilterAttribute(string nomChamp, OperateurFilter operateur, bool specific = false)
        {
            NomChamp = nomChamp;
            Operateur = operateur;
            Specific = specific;
        }

        public string NomChamp { get; set; }
        public OperateurFilter Operateur { get; set; }
        public bool Specific { get; set; }
    }

}
