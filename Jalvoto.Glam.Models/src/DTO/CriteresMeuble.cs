using Jalvoto.Glam.Models.Enums;

namespace Jalvoto.Glam.Models.DTO
{
    /// <summary>
    /// Establishment search filters; Count gives how many are active.
    /// </summary>
    public class CriteresMeuble
    {
        // M2d. Prestataire 
        public string CriterePrestataire { get; set; }

        // M3. Denomination
        public string CritereDenomination { get; set; }

        // M4. CodePostal
        public string CritereCodePostal { get; set; }

        // M4. Commune
        public string CritereCommune { get; set; }

        // R1. Rechercher Capacité
        public long? CritereCapacite { get; set; }

        // M5. Identifiant de l'etablissement
        public string CritereIdentifiant { get; set; }

        // R8. Rechercher Territoire (id du ter d'appartenance de la meuble)
        public Guid? CritereTerritoire { get; set; }

        // R9. Rechercher Office du tourime (id de l'organisme parent de la meuble)
        public Guid? CritereOfficeTourisme { get; set; }

        // Adherent
        public bool? CritereAdherent { get; set; }

        // Classement non classé (-1)
        public bool CritereClassementNC { get; set; }

        // Classement 1 etoile (1)
        public bool CritereClassement1 { get; set; }

        // Classement 2 etoiles (2)
        public bool CritereClassement2 { get; set; }

        // Classement 3 etoiles (3)
        public bool CritereClassement3 { get; set; }

        // Classement 4 etoiles (4)
        public bool CritereClassement4 { get; set; }

        // Classement 5 etoiles (5)
        public bool CritereClassement5 { get; set; }

        // Contrôle <= visitéDu
        public DateTime? CritereVisiteDu { get; set; }

        // Contrôle >= visitéau
        public DateTime? CritereVisiteAu { get; set; }

        // Validation <= visitéDu
        public DateTime? CritereClassementDu { get; set; }

        // Validation >= visitéau
        public DateTime? CritereClassementAu { get; set; }

        // E3. A extraire (true) E4. Déjà extraits (false)
        public bool? CritereExtrait { get; set; }

        // Technicien
        public Guid? CritereTechnicien { get; set; }

        // [OBSOLETE] utiliser le champ classement directement
        public Guid? OrganismeID { get; set; }

        //M12.4.	Classement
        public long? CritereClassement { get; set; }

        /// <summary>
        /// Nombre de criteres cummules actifs
        /// </summary>
        /// <returns></returns>
        public int Count()
        {
            // CritereDenomination is not counted here, unlike in CriteresVisite.
            int result = 0;

            // M2d. Prestataire 
            if (!string.IsNullOrEmpty(CriterePrestataire))
                result++;
    
            // M4. CodePostal
            if (!string.IsNullOrEmpty(CritereCodePostal))
                result++;

            // M4. Commune
            if (!string.IsNullOrEmpty(CritereCommune))
                result++;   

            // R1. Rechercher Capacité
            if (!string.IsNullOrEmpty(CritereCapacite.ToString()))
                result++;
    
            // M5. Identifiant de l'etablissement
            if (!string.IsNullOrEmpty(CritereIdentifiant))
                result++;

            // R8. Rechercher Territoire (id du ter d'appartenance de la meuble)
            if (!string.IsNullOrEmpty(CritereTerritoire.ToString()))
                result++;

            // R9. Rechercher Office du tourime (id de l'organisme parent de la meuble)
            if (!string.IsNullOrEmpty(CritereOfficeTourisme.ToString()))
                result++;

            // Adherent
            if (!string.IsNullOrEmpty(CritereAdherent.ToString()))
                result++;

           // Classement non classé (-1)
            if (CritereClassementNC)
                result++;

            // Classement 1 etoile (1)
            if (CritereClassement1)
                result++;

            // Classement 2 etoiles (2)
            if (CritereClassement2)
                result++;

            // Classement 3 etoiles (3)
            if (CritereClassement3)
                result++;

            // Classement 4 etoiles (4)
            if (CritereClassement4)
                result++;

            // Classement 5 etoiles (5)
            if (CritereClassement5)
                result++;

            // Contrôle <= visitéDu
            if (!string.IsNullOrEmpty(CritereVisiteDu.ToString()))
                result++;

            // Contrôle >= visitéau
            if (!string.IsNullOrEmpty(CritereVisiteAu.ToString()))
                result++;

            // Validation <= visitéDu
           if (!string.IsNullOrEmpty(CritereClassementDu.ToString()))
                result++;

            // Validation >= visitéau
            if (!string.IsNullOrEmpty(CritereClassementAu.ToString()))
                result++;

            // E3. A extraire (true) E4. Déjà extraits (false)
            if (!string.IsNullOrEmpty(CritereExtrait.ToString()))
                result++;
            
            // Technicien
            if (!string.IsNullOrEmpty(CritereTechnicien.ToString()))
                result++;

            // Classement
            if (!string.IsNullOrEmpty(CritereClassement.ToString()))
                result++;

            // OrganismeID is not counted.
            return result;
        }
    }
}
