/*
 * Visit statuses numbered 1 to 3 (to do, in progress, done), with French labels.
 */
using System.ComponentModel.DataAnnotations;

namespace Jalvoto.Glam.Models.Enums
{
    public enum eStatutVisite
    {
        [Display(Name = "A faire")]
        AFaire = 1,
        [Display(Name = "En cours")]
        EnCours,
        [Display(Name = "Terminé")]
        Termine
    }
}
