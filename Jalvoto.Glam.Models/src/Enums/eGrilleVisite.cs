/*
 * Lists the inspection grids a visit can be given, each with a label read through the
 * DataAnnotations Display attribute. The numbers are explicit and do not follow declaration order:
 * the 2011, 2022 and CHR grids take 0 to 2, the 2022 bike grids 3 to 9, the 2025 bike grids 10 to
 * 16, and the kinds after them 17 to 47. Code that compares or converts these values sees the
 * numbers, not the order of the lines.
 */
using System.ComponentModel.DataAnnotations;

namespace Jalvoto.Glam.Models.Enums
{
    public enum eGrilleVisite
    {
        [Display(Name = "Grille meublés (Classement 2011)")]
        Classement2011 = 0,
        [Display(Name = "Grille meublés (Classement 2022)")]
        Classement2022 = 1,
        [Display(Name = "Grille CHR")]
        GrilleCHR = 2,
        /// <summary>
        /// Declared before the 2022 bike grids but numbered after them, so sorting by value puts
        /// the 2022 set first.
        /// </summary>
        [Display(Name = "Grille accueil vélo (hébergements)")]
        GrilleAccueilVeloHebergements2025 = 10,
        [Display(Name = "Grille accueil vélo (loueurs)")]
        GrilleAccueilVeloLoueurs2025 = 11,
        [Display(Name = "Grille accueil vélo (office de tourisme)")]
        GrilleAccueilVeloOfficeDeTourisme2025 = 12,
        [Display(Name = "Grille accueil vélo (réparateurs)")]
        GrilleAccueilVeloReparateurs2025 = 13,
        [Display(Name = "Grille accueil vélo (restaurants)")]
        GrilleAccueilVeloRestaurants2025 = 14,
        [Display(Name = "Grille accueil vélo (sites touristiques)")]
        GrilleAccueilVeloSitesTouristiques2025 = 15,
        [Display(Name = "Grille accueil vélo (activités de loisirs)")]
        GrilleAccueilVeloActivitesDeLoisirs2025 = 16,
        /// <summary>
        /// The 2022 bike grids fill 3 to 9, the gap between the CHR grid and the 2025 set.
        /// </summary>
        [Display(Name = "Grille accueil vélo 2022 (hébergements)")]
        GrilleAccueilVeloHebergements = 3,
        [Display(Name = "Grille accueil vélo 2022 (loueurs)")]
        GrilleAccueilVeloLoueurs = 4,
        [Display(Name = "Grille accueil vélo 2022 (office de tourisme)")]
        GrilleAccueilVeloOfficeDeTourisme = 5,
        [Display(Name = "Grille accueil vélo 2022 (réparateurs)")]
        GrilleAccueilVeloReparateurs = 6,
        [Display(Name = "Grille accueil vélo 2022 (restaurants)")]
        GrilleAccueilVeloRestaurants = 7,
        [Display(Name = "Grille accueil vélo 2022 (sites touristiques)")]
        GrilleAccueilVeloSitesTouristiques = 8,
        [Display(Name = "Grille accueil vélo 2022 (activités de loisirs)")]
        GrilleAccueilVeloActivitesDeLoisirs = 9,
        // The earlier bike grids (CMoteurVelo), which no visit of this version is given.
        Velo2016Hebergement = 17,
        Velo2016Location = 18,
        Velo2016OfficeTourisme = 19,
        Velo2016Reparation = 20,
        Velo2016Restauration = 21,
        Velo2016SitesTouristiques = 22,
        Velo2016ActiviteLoisir = 23,
        // Grid versions the chapter completion rule names (ChapitreViewModel), which no visit of this version is given.
        GrilleV2 = 24,
        GrilleV3 = 25,
        GrilleV4 = 26,
        GrilleV5 = 27,
        GrilleV6 = 28,
        GrilleV7 = 29,
        // Grid kinds the visit list (icon, extraction, group label) and the upload panel's default
        // templates name, which no visit of this version is given.
        [Display(Name = "Appartement")]
        Appartement = 30,
        Chambre = 31,
        Hotel = 32,
        Residence = 33,
        Villages = 34,
        TourismeRural = 35,
        RMEMEUBLE = 36,
        RMECARACTERE = 37,
        RMEUR = 38,
        RMELIC = 39,
        RMEPLEIN_AIR = 40,
        RMEMEUBLE1980 = 41,
        RMEHor_Classement = 42,
        RMEMeublesOuHorClassement = 43,
        RMEPlusCommission = 44,
        RMECaractereSansRel = 45,
        CGA = 46,
        SYNTHESE = 47
    }
}
