using System.Collections.Generic;


namespace Jalvoto.Glam.Models.Enums
{
    /// <summary>
    /// The numeric values may be stored or sent, so existing members must keep their numbers.
    /// </summary>
    public enum eStatutVisite
    {
        AFaire = 0,
        EnCours = 1,
        Termine = 2
    }

    public static class eStatutVisiteEx
    {
        /// <summary>
        /// Liste des statuts des visites.
        /// Les listes déroulantes utilisent ces valeurs pour construire la liste affichée.
        /// </summary>
        /// <returns>La liste.</returns>
        public static List<eStatutVisite> GetListeStatutVisite()
        {
            // Order here sets the order of the drop-down lists.
            return new List<eStatutVisite> { 
                eStatutVisite.AFaire, 
                eStatutVisite.EnCours, 
                eStatutVisite.Termine 
            };
        }
    }
}
