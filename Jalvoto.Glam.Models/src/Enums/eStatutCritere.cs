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
        /// <summary>
        /// No status given: the engine takes the grid's status for the category.
        /// </summary>
        [Display(Name = "")]
        None = 0,
        /// <summary>
        /// Names the engines give to the statuses above: the 2022 grid's optional criteria
        /// (Facultatif, Optionnel), the 2011 grid's mandatory (Possible) and optional (PossibleOFFT)
        /// ones.
        /// </summary>
        [Display(Name = "O")]
        Facultatif = 2,
        [Display(Name = "O")]
        Optionnel = 2,
        [Display(Name = "X")]
        Possible = 1,
        [Display(Name = "O")]
        PossibleOFFT = 2,
        /// <summary>
        /// Mandatory, with points that may add up (2022 grid).
        /// </summary>
        [Display(Name = "X")]
        ObligatoireCumulPossible = 8,
        /// <summary>
        /// Bike grids: criterion not met, and criterion waived.
        /// </summary>
        [Display(Name = "NC")]
        NonConforme = 9,
        [Display(Name = "D")]
        Derogation = 10,
        /// <summary>
        /// Names the mobile view models give to the statuses above: not applicable (Inapplicable,
        /// NonRetenu), not concerned (PasConcerne, and SaisieNonModifiee, which an explicit "NC"
        /// answer sets), no status saved (NonRenseigne).
        /// </summary>
        [Display(Name = "NA")]
        Inapplicable = NonApplicable,
        [Display(Name = "NA")]
        NonRetenu = NonApplicable,
        [Display(Name = "NC")]
        PasConcerne = NonConcerne,
        [Display(Name = "NC")]
        SaisieNonModifiee = NonConcerne,
        [Display(Name = "")]
        NonRenseigne = None,
        /// <summary>
        /// Statuses of the mobile view models that no grid of this version gives: criterion 0 of
        /// the 2022 grid before the engine rates it, and a bike criterion whose equipment is
        /// unavailable.
        /// </summary>
        [Display(Name = "")]
        Passable = 11,
        [Display(Name = "")]
        IndisponibiliteMatériel = 12,
    }
}
