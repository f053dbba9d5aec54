using System.Collections.Generic;

namespace Jalvoto.Glam.Models.Enums
{
    /// <summary>
    /// Values 0 to 8 are room types for furnished lets; 9 to 13 are for CHR rooms. Keep the numbers
    /// stable.
    /// </summary>
    public enum eTypePiece
    {
        Sejour = 0,
        SejourAvecCouchage = 1,
        CuisineCoinCuisine = 2,
        Chambre = 3,
        SalleDeBain = 4,
        WC = 5,
        AutresSurfaces = 6,
        AutresPiecesAControler = 7,
        CabineMezzanineAlcove = 8,
        ChambreDouble = 9,
        Suite2Chambres1SalleDeBain = 10,
        Suite2Chambres2SallesDeBain = 11,
        Suite3Chambres1SalleDeBain = 12,
        Suite3Chambres2SallesDeBain = 13,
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
