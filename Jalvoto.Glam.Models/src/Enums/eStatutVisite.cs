using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;


namespace Jalvoto.Glam.Models.Enums
{
    /// <summary>
    /// The numeric values may be stored or sent, so existing members must keep their numbers.
    /// </summary>
    public enum eStatutVisite
    {
        [Display(Name = "A faire")]
        AFaire = 0,
        [Display(Name = "En cours")]
        EnCours = 1,
        [Display(Name = "Terminé")]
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
