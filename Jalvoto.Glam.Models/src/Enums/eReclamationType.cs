/*
 * Who a complaint comes from: owner or mandataire (1), or client (2).
 */
using System.ComponentModel.DataAnnotations;

namespace Jalvoto.Glam.Models.Enums
{
    public enum eReclamationType
    {
        [Display(Name = "Propriétaire - Mandataire")]
        ProprietaireMandataire = 1,
        [Display(Name = "Client")]
        Client = 2
    }
}
