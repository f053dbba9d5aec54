using System.ComponentModel.DataAnnotations;

namespace Jalvoto.Glam.Models.Enums
{
    /// <summary>
    /// Statut du critère pour le meuble
    /// </summary>
    public enum eStatutCritere
    {
        /// <summary>
        /// Aucun statut
        /// </summary>
        [Display(Name = "")]
        Aucun = 0,
        /// <summary>
        /// Tous les statuts
        /// </summary>
        [Display(Name = "")]
        Tous = -1,
        /// <summary>
        /// Obligatoire
        /// </summary>
        [Display(Name = "X")]
        Obligatoire = 1,
        /// <summary>
        /// Optionnel
        /// </summary>
        [Display(Name = "O")]
        Optionel,
        /// <summary>
        /// Takes the value 3, counting on from Optionel = 2.
        /// </summary>
        [Display(Name = "NA")]
        NonApplicable,
        /// <summary>
        /// Obligatoire non compensé 
        /// </summary>
        [Display(Name = "X_ONC")]
        ObligatoireNonCompensable,
        [Display(Name = "I")]
        Interrogation,
        /// <summary>
        /// Set to 7 explicitly; the next members go back to 1 and reuse the earlier values.
        /// </summary>
        [Display(Name = "BL")]
        Bloquer = 7,
        [Display(Name = "X")]
        X = 1,
        [Display(Name = "O")]
        O,
        [Display(Name = "NA")]
        NA,
        [Display(Name = "X_ONC")]
        X_ONC,
        [Display(Name = "I")]
        I,
        [Display(Name = "NC")]
        NonConcerne,
        /// <summary>
        /// BL is 8, not the same as Bloquer (7), even though both display "BL".
        /// </summary>
        [Display(Name = "BL")]
        BL,
    }
}
