/*
 * Dossier statuses numbered 1 to 3: in progress, favourable, unfavourable, with French labels.
 */
using System.ComponentModel.DataAnnotations;

namespace Jalvoto.Glam.Models.Enums
{
    public enum eStatutDossier
    {
        [Display(Name = "En cours")]
        EnCours=1,
        [Display(Name = "Favorable")]
        Favorable,
        [Display(Name = "Défavorable")]
        Defavorable
    }
}
