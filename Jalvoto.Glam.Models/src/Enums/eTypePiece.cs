using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Jalvoto.Glam.Models.Enums
{
    /// <summary>
    /// Values 0 to 8 are room types for furnished lets; 9 to 13 are for CHR rooms. Keep the numbers
    /// stable.
    /// </summary>
    public enum eTypePiece
    {
        [Display(Name = "Séjour / Salon / Salle à manger")]
        Sejour = 0,
        [Display(Name = "Séjour avec couchage")]
        SejourAvecCouchage = 1,
        [Display(Name = "Cuisine/coin cuisine")]
        CuisineCoinCuisine = 2,
        [Display(Name = "Chambre")]
        Chambre = 3,
        [Display(Name = "Salle de bain / salle de bain avec WC")]
        SalleDeBain = 4,
        [Display(Name = "WC indépendant")]
        WC = 5,
        [Display(Name = "Autres surfaces")]
        AutresSurfaces = 6,
        [Display(Name = "Autres pièces à contrôler")]
        AutresPiecesAControler = 7,
        [Display(Name = "Cabine, mezzanine, alcôve avec couchage")]
        CabineMezzanineAlcove = 8,
        [Display(Name = "Chambre double (1 salle de bain)")]
        ChambreDouble = 9,
        [Display(Name = "Chambre suite (2 chambres et 1 salle de bain)")]
        Suite2Chambres1SalleDeBain = 10,
        [Display(Name = "Chambre suite (2 chambres et 2 salles de bain)")]
        Suite2Chambres2SallesDeBain = 11,
        [Display(Name = "Chambre suite (3 chambres et 1 salle de bain)")]
        Suite3Chambres1SalleDeBain = 12,
        [Display(Name = "Chambre suite (3 chambres et 2 salles de bain)")]
        Suite3Chambres2SallesDeBain = 13,
        // Names the engines give to the room types above. 2022 grid (CMoteur2022): the studio
        // check reads Cuisine/Interieur as the living room (with or without beds) and Exterieur as
        // the kitchen; Piece is the room whose habitability the inspector decides.
        Cuisine = 0,
        Interieur = 1,
        Exterieur = 2,
        SalleDeBainCommune = 5,
        Autre = 6,
        Piece = 7,
        Interieur2 = 8,
        // 2011 grid (CMoteur):
        Hall = 1,
        Entree = 7,
        Couchage = 3,
        SDE = 4,
        Veranda = 5,
        Terrasse = 6,
        Bureau = 8,
        // Surfaces (CSurfaceHelper): the sanitary rooms left out of the living area.
        TypePieceSDB = 4,
        TypePieceCommune = 5,
        // CHR grid (CMoteurCHR): new CHR rooms start as Chambre.
        PIECEAVIVRE = 0,
        COINCUISINE = 2,
        CHAMBRE = 3,
        SALLEDOUCHE = 4,
        PIECEOPTIONNELLE = 7,
        // CHR reference surface per room type (CSurfaceHelper.CalculerSurfaceReferenceCHR):
        // a double room, then suites of 2 and 3 bedrooms.
        CatCHR_1 = 9,
        CatCHR_2 = 10,
        CatCHR_3 = 11,
        CatCHR_4 = 12,
        CatCHR_5 = 13,
    }
    public static class eTypePieceEx
    {
        /// <summary>
        /// Liste des types de pièces pour les meubles.
        /// </summary>
        /// <returns>La liste.</returns>
        public static List<eTypePiece> GetListeTypePiece()
        {
            // Only values 0 to 8; the CHR types are in GetListTypePieceCHR.
            return new List<eTypePiece> { 
                eTypePiece.Sejour, 
                eTypePiece.SejourAvecCouchage, 
                eTypePiece.CuisineCoinCuisine, 
                eTypePiece.Chambre, 
                eTypePiece.SalleDeBain, 
                eTypePiece.WC, 
                eTypePiece.AutresSurfaces, 
                eTypePiece.AutresPiecesAControler, 
                eTypePiece.CabineMezzanineAlcove
            };
        }

        /// <summary>
        /// Liste des types de pièces pour l'hebergemnt CHR (chambres).
        /// </summary>
        /// <returns>La liste.</returns>
        public static List<eTypePiece> GetListTypePieceCHR()
        {
            // Only values 9 to 13; keep the two lists disjoint when adding types.
            return new List<eTypePiece>() { 
                eTypePiece.ChambreDouble,
                eTypePiece.Suite2Chambres1SalleDeBain,
                eTypePiece.Suite2Chambres2SallesDeBain,
                eTypePiece.Suite3Chambres1SalleDeBain,
                eTypePiece.Suite3Chambres2SallesDeBain };
        }
    }
}
