/*
 * Client kind: owner (1) or mandataire (2), with French display labels.
 */
using System.ComponentModel.DataAnnotations;

namespace Jalvoto.Glam.Models.Enums
{
    public enum eTypeClient
    {
        [Display(Name = "Propriétaire")]
        Proprietaire = 1,
        [Display(Name = "Mandataire")]
        Mandataire
    }
}
