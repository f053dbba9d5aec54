/*
 * Whether a visit is a first request (1) or a renewal (2).
 */
using System.ComponentModel.DataAnnotations;

namespace Jalvoto.Glam.Models.Enums
{
    public enum eNatureVisite
    {
        [Display(Name = "1ère demande")]
        PremiereDemande = 1,
        [Display(Name = "Renouvellement")]
        Renouvellement = 2
    }
}
