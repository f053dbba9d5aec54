/*
 * Contact roles as bit flags, so one contact may hold several at once; Aucun is 0 and each role is
 * its own power of two.
 */
using System.ComponentModel.DataAnnotations;

namespace Jalvoto.Glam.Models.Enums
{
    [Flags]
    public enum eTypeContact
    {
        [Display(Name = "Aucun")]
        Aucun = 0,
        [Display(Name = "Propriétaire")]
        Proprietaire = 1,
        [Display(Name = "Mandataire")]
        Mandataire = 2,
        [Display(Name = "Office de tourisme")]
        OfficeDeTourisme = 4,
        [Display(Name = "Centrale de réservation")]
        CentraleDeReservation = 8,
        [Display(Name = "Responsable")]
        Responsable = 16,

        /// <summary>
        /// Equals 3, the Proprietaire and Mandataire bits together.
        /// </summary>
        [Display(Name = "Propriétaire et mandataire")]
        PropriétaireEtMandataire = Proprietaire | Mandataire
    }
}
