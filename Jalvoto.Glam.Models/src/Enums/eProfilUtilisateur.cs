/*
 * User profiles as bit flags, one power of two each, so profiles can be combined.
 */
using System.ComponentModel.DataAnnotations;

namespace Jalvoto.Glam.Models.Enums
{
    [Flags]
    public enum eProfilUtilisateur
    {
        [Display(Name = "Aucun")]
        Aucun = 0,
        [Display(Name = "Lecteur")]
        Lecteur = 1,
        [Display(Name = "Rédacteur")]
        Rédacteur = 2,
        [Display(Name = "Administrateur")]
        Administrateur = 4,
        [Display(Name = "Uniquement ses données")]
        UniquementSesDonnees = 8,
        [Display(Name = "Smart")]
        Smart = 16,
        /// <summary>
        /// Technicien is 14, the Rédacteur, Administrateur and UniquementSesDonnees bits combined,
        /// so HasFlag(Administrateur) holds for it.
        /// </summary>
        [Display(Name = "Technicien")]
        Technicien = 14,
    }
}
