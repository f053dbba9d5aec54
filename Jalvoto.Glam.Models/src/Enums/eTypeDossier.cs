/*
 * Whether a dossier is editable (1) or locked (2), with French labels.
 */
using System.ComponentModel.DataAnnotations;

namespace Jalvoto.Glam.Models.Enums
{
    public enum eTypeDossier
    {
        [Display(Name = "Modifiable")]
        Modifiable = 1,
        [Display(Name = "Verrouillé")]
        Verrouille
    }
}
