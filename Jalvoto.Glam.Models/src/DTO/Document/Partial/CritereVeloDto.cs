/*
 * Describes one criterion of the Velo grid with its chapter, status, display mode and raw result.
 * It derives the grid mark, the Oui/Non answer and whether the criterion reads as inverted.
 */
using Jalvoto.Glam.Models.Enums;

namespace Jalvoto.Glam.Models.DTO.Document.Partial
{
    public class CritereVeloDto
    {
        public string Numero { get; set; }
        public string Libelle { get; set; }
        public string Commentaire { get; set; }

        public string Resultat { get; set; }

        public eStatutCritere Statut { get; set; }
        public string Chapitre { get; set; }

        public string StatutTexte
        {
            get
            {
                switch (Statut)
                {
                    // NonConcerne, Bloquer and Obligatoire all show X, and Optionel shows O. Any
                    // other status gives an empty cell.
                    case eStatutCritere.NonConcerne:
                    case eStatutCritere.Bloquer:
                    case eStatutCritere.Obligatoire:
                        return "X";
                    case eStatutCritere.Optionel:
                        return "O";
                    default:
                        return "";
                };
            }
        }

        public string Reponse
        {
            get
            {
                // The match is exact and case-sensitive: "True" gives Oui and "False" gives Non.
                // Anything else, including null, passes through unchanged.
                switch (Resultat)
                {
                    case "True":
                        return "Oui";
                    case "False":
                        return "Non";
                    default:
                        return Resultat;
                };
            }
        }
        public int Id { get; set; }

        public eAttributAffichage Affichage { get; set; }
        /// <summary>
        /// True only when Affichage is CritereOuiNonInverse. Every other display mode reads as not
        /// inverted.
        /// </summary>
        public bool EstInverse { get => Affichage == eAttributAffichage.CritereOuiNonInverse; }
    }
}
