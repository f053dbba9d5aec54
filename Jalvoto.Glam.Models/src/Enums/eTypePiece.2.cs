/*
 * Room types of a surface survey, numbered from 0 in declaration order, each with the French label
 * its Display attribute gives.
 */
using System.ComponentModel.DataAnnotations;

namespace Jalvoto.Glam.Models.Enums
{
    public enum eTypePiece
    {
        [Display(Name = "Séjour / Salon / Salle à manger")]
        Sejour,
        [Display(Name = "Séjour avec couchage")]
        SejourAvecCouchage,
        [Display(Name = "Cuisine/coin cuisine")]
        CuisineCoinCuisine,
        [Display(Name = "Chambre")]
        Chambre,
        /// <summary>
        /// SurfaceHabitable in ReleveSurfaceDto leaves out this type and WC; every other type
        /// counts toward it.
        /// </summary>
        [Display(Name = "Salle de bain / salle de bain avec WC")]
        SalleDeBain,
        [Display(Name = "WC indépendant")]
        WC,
        [Display(Name = "Autres surfaces")]
        AutresSurfaces,
        [Display(Name = "Autres pièces à contrôler")]
        AutresPiecesAControler,
        [Display(Name = "Cabine, mezzanine, alcôve avec couchage")]
        CabineMezzanineAlcove,
        /// <summary>
        /// Values 9 to 13 are double rooms and suites, named by their bedroom and bathroom counts.
        /// </summary>
        [Display(Name = "Chambre double (1 salle de bain)")]
        ChambreDouble,
        [Display(Name = "Chambre suite (2 chambres et 1 salle de bain)")]
        Suite2Chambres1SalleDeBain,
        [Display(Name = "Chambre suite (2 chambres et 2 salles de bain)")]
        Suite2Chambres2SallesDeBain,
        [Display(Name = "Chambre suite (3 chambres et 1 salle de bain)")]
        Suite3Chambres1SalleDeBain,
        [Display(Name = "Chambre suite (3 chambres et 2 salles de bain)")]
        Suite3Chambres2SallesDeBain,

    }
}
