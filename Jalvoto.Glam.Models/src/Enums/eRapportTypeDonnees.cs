/*
 * Data a report is built on, numbered 1 to 4: owners, meublés, visits and complaints, each with a
 * French label.
 */
using System.ComponentModel.DataAnnotations;

namespace Jalvoto.Glam.Models.Enums
{
    public enum eRapportTypeDonnees
    {
        [Display(Name = "Propriétaire")]
        Propriétaire = 1,
        [Display(Name = "Meublés")]
        Meublés = 2,
        [Display(Name = "Visite")]
        Visite = 3,
        [Display(Name = "Réclamations")]
        Réclamations = 4
    }
}
