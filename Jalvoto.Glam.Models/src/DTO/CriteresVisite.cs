using Jalvoto.Glam.Models.Enums;
using System;

namespace Jalvoto.Glam.Models.DTO
{
    /// <summary>
    /// Critere de filtre d'une visite
    /// </summary>
    public class CriteresVisite
    {
        /// <summary>
        /// Backing field so the setter can also tick the matching star option.
        /// </summary>
        private long? _CritereClassement;

        /// <summary>
        /// M1. Identifiant de l'etablissement
        /// </summary>
        public string CritereIdentifiant { get; set; }

        /// <summary>
        /// M2. Prestataire 
        /// </summary>
        public string CriterePrestataire { get; set; }

        /// <summary>
        /// M3. Denomination
        /// </summary>
        public string CritereDenomination { get; set; }

        /// <summary>
        /// M4. CodePostal
        /// </summary>
        public string CritereCodePostal { get; set; }

        /// <summary>
        /// M4. Commune
        /// </summary>
        public string CritereCommune { get; set; }

        /// <summary>
        /// M5. Territoire
        /// </summary>
        public string CritereTerritoire { get; set; }

        /// <summary>
        /// R1. Rechercher Capacité
        /// </summary>
        public long? CritereCapacite { get; set; }

        /// <summary>
        /// R2. Type de Grille
        /// </summary>
        public long? CritereVisiteGrille { get; set; }

        /// <summary>
        /// Classement 1 etoile (1)
        /// </summary>
        public bool CritereClassement1 { get; set; }

        /// <summary>
        /// Classement 2 etoiles (2)
        /// </summary>
        public bool CritereClassement2 { get; set; }

        /// <summary>
        /// Classement 3 etoiles (3)
        /// </summary>
        public bool CritereClassement3 { get; set; }

        /// <summary>
        /// Classement 4 etoiles (4)
        /// </summary>
        public bool CritereClassement4 { get; set; }

        /// <summary>
        /// Classement 5 etoiles (5)
        /// </summary>
        public bool CritereClassement5 { get; set; }

        /// <summary>
        /// R4. De
        /// </summary>
        public DateTime? CritereDateDebut { get; set; }

        /// <summary>
        /// R5. A
        /// </summary>
        public DateTime? CritereDateFin { get; set; }

        /// <summary>
        /// Classement de l'etablissement.
        /// Active aussi le critere de classement correspondant (1 a 5 etoiles).
        /// </summary>
        public long? CritereClassement
        {
            get
            {
                return _CritereClassement;
            }
            set
            {
                _CritereClassement = value;
                // Values 1 to 5 set the matching option to true. Other values, including null,
                // change none of them, and an option already set is never cleared, so 2 then 3
                // leaves both set.
                switch (value)
                {
                    case 1:
                        CritereClassement1 = true;
                        break;
                    case 2:
                        CritereClassement2 = true;
                        break;
                    case 3:
                        CritereClassement3 = true;
                        break;
                    case 4:
                        CritereClassement4 = true;
                        break;
                    case 5:
                        CritereClassement5 = true;
                        break;
                }
            }
        }

        /// <summary>
        /// R7. Reponse proprietaire
        /// </summary>
        public eCritereReponse? CritereReponseProprietaire { get; set; }

        /// <summary>
        /// R9. Etat
        /// </summary>
        public long? CritereEtat { get; set; }

        /// <summary>
        /// R10. Nature
        /// </summary>
        public long? CritereNature { get; set; }

        /// <summary>
        /// R11. Types d'hebergements
        /// </summary>
        public long? CritereType { get; set; }

        /// <summary>
        /// R12. Dossier
        /// </summary>
        public long? CritereDossier { get; set; }

        /// <summary>
        /// R13. Identifiant de dossier
        /// </summary>
        public string CritereNumeroDossier { get; set; }

        /// <summary>
        /// Technicien
        /// </summary>
        public string CritereTechnicien { get; set; }

        /// <summary>
        /// Extrait
        /// </summary>
        public bool? CritereExtrait { get; set; }

        /// <summary>
        /// [OBSOLETE] Utiliser le champ classement
        /// </summary>
        public Guid? OrganismeID { get; set; }

        /// <summary>
        /// Indique si le demande les nouvelles grilles
        /// </summary>
        public bool? NouvellesGrilles { get; set; }

        /// <summary>
        /// Nombre de criteres cummules actifs
        /// </summary>
        /// <returns></returns>
        public int Count()
        {
            int result = 0;
      
            // CritereDenomination counts here even though CriteresMeuble leaves it out.
            if (!string.IsNullOrEmpty(CriterePrestataire))
                result++;

            if (!string.IsNullOrEmpty(CritereDenomination))
                result++;

            if (!string.IsNullOrEmpty(CritereCodePostal))
                result++;

            if (!string.IsNullOrEmpty(CritereCommune))
                result++;
            if (CritereCapacite != null)
                result++;
            if (!string.IsNullOrEmpty(CritereIdentifiant))
                result++;
            if (!string.IsNullOrEmpty(CritereTerritoire))
                result++;
            if (CritereClassement1)
                result++;
            if (CritereClassement2)
                result++;
            if (CritereClassement3)
                result++;
            if (CritereClassement4)
                result++;
            if (CritereClassement5)
                result++;
            if (CritereExtrait != null)
                result++;
            // An empty technician string still counts, since only null is checked.
            if (CritereTechnicien != null)
                result++;
            // A classification of 1 to 5 counts twice: once here and once through the star option
            // it set.
            if (CritereClassement != null)
                result++;
            if (CritereDateDebut != null)
                result++;
            if (CritereDateFin != null)
                result++;
            if (CritereReponseProprietaire != null)
                result++;
            if (CritereEtat != null)
                result++;
            if (CritereNature != null)
                result++;
            if (CritereType != null)
                result++;
            if (CritereDossier != null)
                result++;
            if (!string.IsNullOrEmpty(CritereNumeroDossier))
                result++;
            // OrganismeID and NouvellesGrilles are not counted.
            return result;
        }
    }
}
