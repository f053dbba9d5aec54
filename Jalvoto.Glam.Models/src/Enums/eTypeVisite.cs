/*
 * Visit purpose: classement (1) or accompaniment (2), with French labels.
 */
using System.ComponentModel.DataAnnotations;

namespace Jalvoto.Glam.Models.Enums
{
    public enum eTypeVisite
    {
        [Display(Name = "Classement")]
        Classement = 1,
        [Display(Name = "Accompagnement")]
        Accompagnement
    }
}
