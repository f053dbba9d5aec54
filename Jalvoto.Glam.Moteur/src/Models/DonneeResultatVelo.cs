/*
 * Summarises how many compulsory and optional criteria have a positive result, as counts and as
 * percentage strings; no points are added up. CalculerPoints works on filled-in IInfoCritere
 * items, where the result is a nullable bool. CalculerPointsEditions works on print DTOs, where
 * the result is text. Each method builds a fresh object and fills its counts before its
 * percentages.
 */
using Jalvoto.Glam.Moteur.Helpers;
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.DTO.Document.Partial;
using Jalvoto.Glam.Models.DTO.Edition;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Moteur.XML;
using System.Xml.Serialization;

namespace Jalvoto.Glam.Moteur.Models
{
    public class DonneeResultatVelo
    {
        public bool FormulaireRempli { get; set; }
        public int NombreCriteresObligatoires { get; set; }
        public int NombreCriteresOptionnels { get; set; }
        public int NombreCriteresObligatoiresSaisie { get; set; }
        public int NombreCriteresOptionnelsSaisie { get; set; }

        /// <summary>
        /// Text such as "66%"; null when there is nothing to divide by.
        /// </summary>
        public string PourcentageCriteresObligatoireSaisie { get; set; }
        public string PourcentageCriteresOptionnelsSaisie { get; set; }

        /// <summary>
        /// Calcul les points obtenus
        /// </summary>
        /// <param name="criteresMoteur"></param>
        /// <param name="criteres"></param>
        /// <returns></returns>
        public static DonneeResultatVelo CalculerPoints(ICollection<Critere> criteresMoteur, ICollection<IInfoCritere> criteres)
        {
            DonneeResultatVelo donnee = new DonneeResultatVelo();
            #region Critères
            var criteresOblig = criteres.Where(c => c.Statut == eStatutCritere.Obligatoire);
            donnee.NombreCriteresObligatoires = criteresOblig.Count();
            // Only Resultat == true counts as entered; null and false are treated alike.
            donnee.NombreCriteresObligatoiresSaisie = criteresOblig.Count(c => c.Resultat == true);


            // Every criterion must be true, whatever its status. An empty collection also counts
            // as filled, because 0 equals 0.
            var criteresCataNonRenseignes = criteres.Where(c => c.Resultat == true);
            if (criteresCataNonRenseignes.Count() == criteres.Count())
            {
                donnee.FormulaireRempli = true;
            }

            var criteresOpti = criteres.Where(c => c.Statut == eStatutCritere.Optionnel);

            donnee.NombreCriteresOptionnels = criteresOpti.Count();
            donnee.NombreCriteresOptionnelsSaisie = criteresOpti.Count(c => c.Resultat == true);
            // Integer division truncates; for example, 2 of 3 gives 200 / 3 = 66, which becomes
            // "66%". The guard prevents division by zero.
            if (donnee.NombreCriteresObligatoires > 0)
                donnee.PourcentageCriteresObligatoireSaisie =  (donnee.NombreCriteresObligatoiresSaisie * 100 / donnee.NombreCriteresObligatoires).ToString() + "%";
            if (donnee.NombreCriteresOptionnels > 0)
                donnee.PourcentageCriteresOptionnelsSaisie = (donnee.NombreCriteresOptionnelsSaisie * 100 / donnee.NombreCriteresOptionnels).ToString()+ "%";
            #endregion
            return donnee;
        }

        /// <summary>
        /// Calcul les points obtenus pour les éditions
        /// </summary>
        /// <param name="criteresMoteur"></param>
        /// <returns></returns>
        public static ResultatVeloDto CalculerPointsEditions(ICollection<CritereVeloDto> criteresMoteur)
        {
            ResultatVeloDto donnee = new ();

            #region Critères
            var criteresOblig = criteresMoteur.Where(c => c.Statut == eStatutCritere.Obligatoire);
            donnee.NombreCriteresObligatoires = criteresOblig.Count();
            // Exact, case-sensitive match on "True", the text that bool.ToString produces.
            donnee.NombreCriteresObligatoiresSaisie = criteresOblig.Count(c => c.Resultat== "True");
            var criteresOpti = criteresMoteur.Where(c => c.Statut == eStatutCritere.Optionnel);

            donnee.NombreCriteresOptionnels = criteresOpti.Count();
            donnee.NombreCriteresOptionnelsSaisie = criteresOpti.Count(c => c.Resultat == "True");
            // The guard is on the entered count, so when nothing is entered the percentage stays
            // null rather than "0%". A nonzero entered count also rules out a zero divisor.
            if(donnee.NombreCriteresObligatoiresSaisie >0 )
                donnee.PourcentageCriteresObligatoireSaisie = (donnee.NombreCriteresObligatoiresSaisie * 100 / donnee.NombreCriteresObligatoires).ToString() + "%";
            if (donnee.NombreCriteresOptionnels > 0)
                donnee.PourcentageCriteresOptionnelsSaisie = (donnee.NombreCriteresOptionnelsSaisie * 100 / donnee.NombreCriteresOptionnels).ToString() + "%";
            #endregion
            return donnee;
        }
    }
    
}
