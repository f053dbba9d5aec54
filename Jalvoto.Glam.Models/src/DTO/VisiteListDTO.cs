/*
 * Holds one row of the visit list: IDs, requester, address and commune, classification values,
 * status, version and extraction data, and offline and version flags. A second block holds the
 * fields the visit search filters on.
 */
using System;
using Jalvoto.Glam.Models.Enums;

namespace Jalvoto.Glam.Models.DTO
{
    public class VisiteListDTO
    {
        public Guid VisiteID { get; set; }
        public Guid MeubleID { get; set; }

        /// <summary>
        /// Nullable, so a row can have no owner, agent or user.
        /// </summary>
        public Guid? ProprietaireID { get; set; }
        public Guid? MandataireID { get; set; }
        public Guid? UtilisateurID { get; set; }

        public string Demandeur { get; set; }
        public string Adresse { get; set; }
        public string Commune { get; set; }

        public int? VisiClassement { get; set; }
        public int? VisiClassementDemande { get; set; }
        public DateTime? VisiDate { get; set; }
        public eStatutVisite? VisiStatut { get; set; }
        public eGrilleVisite? VisiGrille { get; set; }

        public Guid? VisiteReferenceID { get; set; }
        /// <summary>
        /// Nullable, while VisiteIDProvisoire is a non-nullable Guid.
        /// </summary>
        public Guid? VisiteReferenceIDProvisoire { get; set; }
        public int? VisiVersion { get; set; }
        public bool? VisiVersionFinale { get; set; }
        public string MandataireRaisonSociale { get; set; }
        public string ProprietaireRaisonSociale { get; set; }
        public string ProprietaireNom { get; set; }
        public string ProprietairePrenom { get; set; }
        /// <summary>
        /// These three are typed as object, so any value type can be stored in them.
        /// </summary>
        public object CodePostal { get; set; }
        public object DenominationCommerciale { get; set; }
        public object ClassementEnCours { get; set; }

        public DateTime? VisiDateEdition { get; set; }
        public bool? VisiExtraction { get; set; }
        /// <summary>
        /// Not nullable, so it defaults to false.
        /// </summary>
        public bool ExisteOffline { get; set; }

        /// <summary>
        /// The extraction date and user are nullable, separately from the VisiExtraction flag.
        /// </summary>
        public DateTime? VisiExtractionDate { get; set; }
        public Guid? VisiExtractionUtilisateurID { get; set; }

        public Guid VisiteIDProvisoire { get; set; }

        /// <summary>
        /// The four version flags start as false.
        /// </summary>
        public bool isVersionPrincipale { get; set; } = false;
        public bool isVersionPrincipaleOffline { get; set; } = false;
        public bool isVersionPrincipaleTermine { get; set; } = false;
        public bool isV1 { get; set; } = false;

        /// <summary>
        /// Fields the visit search filters on (FilterAttribute names them with nameof).
        /// </summary>
        public string DenominationRaisonSocial { get; set; }
        public string NumeroDossier { get; set; }
        public Guid? TerritoireId { get; set; }
        public DateTime? DateDebut { get; set; }
        public DateTime? DateFin { get; set; }
        public eStatutVisite? VisiEtat { get; set; }
        public string NatureVisite { get; set; }
        public eTypeVisite? TypeVisite { get; set; }
        /// <summary>
        /// Three separate flags, so any combination of yes, no and not-provided can be selected at
        /// once.
        /// </summary>
        public bool ReponseProprietaireOui { get; set; }
        public bool ReponseProprietaireNon { get; set; }
        public bool ReponseProprietaireNonRenseignee { get; set; }
        /// <summary>
        /// Two separate flags for extracted and not extracted.
        /// </summary>
        public bool ExtraitOui { get; set; }
        public bool ExtraitNon { get; set; }
        /// <summary>
        /// The technician filter is a Guid.
        /// </summary>
        public Guid? Technicien { get; set; }

    }
}
