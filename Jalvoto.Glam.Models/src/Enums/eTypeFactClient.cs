/*
 * Who is invoiced: the owner (1) or the mandataire (2), with French labels.
 */
using System.ComponentModel.DataAnnotations;

namespace Jalvoto.Glam.Models.Enums
{
    public enum eTypeFactClient
    {
        [Display(Name = "Propriétaire")]
        Propriétaire = 1,
        [Display(Name = "Mandataire")]
        Mandataire
    }
}
