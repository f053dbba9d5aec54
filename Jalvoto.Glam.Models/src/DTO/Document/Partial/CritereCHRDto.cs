using Jalvoto.Glam.Models.Enums;

namespace Jalvoto.Glam.Models.DTO.Document.Partial
{
    /// <summary>
    /// One criterion line of the grid shown in room tables.
    /// </summary>
    public class CritereCHRDto
    {
        public string Libelle { get; set; }

        // Statut: Obligatoire, optionel ou non applicable
        public eStatutCritere Statut { get; set; }

        // Affichage d"un X ou d'un O dans la grille
        public string StatutTexte
        {
            get
            {
                // Only Obligatoire and Optionel have a mark; every other status shows an empty
                // cell.
                switch(Statut)
                {
                    case eStatutCritere.Obligatoire:
                        return "X";
                    case eStatutCritere.Optionel:
                        return "O";
                    default:
                        return "";
                };
            }
        }

        // Commentaire sur le critère
        public string Commentaire { get; set; }

        // Résultat du critère: oui ou non mais peut être null, donc resultat peut être vide
        public string Resultat { get; set; }

        // Affichage de la reponse à la suvrface soit en Oui soit son Textes soit en Non
        public string Reponse 
        { 
            get {
                    // The stored boolean text "True"/"False" is shown as Oui/Non. Any other text,
                    // or null, is passed through as it is.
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
    }
}
