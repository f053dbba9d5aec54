/*
 * Carries a Visite's scalar values with no navigations, data annotations or NotMapped members. It
 * mirrors Visite's mapped columns except seven: VisiQualification, VisiEnqueteurs, the
 * representative's two name fields and the three commission fields. Copying between the two types
 * therefore cannot set those seven fields through this model.
 */
using Jalvoto.Glam.Models.Enums;
using System;

namespace Jalvoto.Glam.Models
{
    public class VisiteUpdateModel
    {
        /// <summary>
        /// Only the two IDs are non-nullable Guids; when no value is supplied they default to
        /// Guid.Empty rather than null.
        /// </summary>
        public Guid VisiteID { get; set; }
        public Guid MeubleID { get; set; }
        public Guid? UtilisateurID { get; set; } 
        public Guid? VisiteReferenceID { get; set; } 
        public Guid? OrganismeID { get; set; } 
        public eStatutVisite? VisiStatut { get; set; } 
        public int? VisiVersion { get; set; } 
        public DateTime? VisiAlerteDate { get; set; } 
        /// <summary>
        /// No StringLength attributes appear here, so the limits on Visite, for example 250 for
        /// VisiAlerteTexte or 20 for VisiNumeroDossier, are not checked on this type.
        /// </summary>
        public string VisiAlerteTexte { get; set; } 
        public DateTime? VisiDate { get; set; } 
        public int? VisiClassementDemande { get; set; } 
        public int? VisiClassement { get; set; } 
        public DateTime? VisiDateEmissionDoc { get; set; } 
        public DateTime? VisiDateReglementaire { get; set; } 
        public bool? VisiExtraction { get; set; } 
        public DateTime? VisiExtractionDate { get; set; } 
        public Guid? VisiExtractionUtilisateurID { get; set; } 
        public string VisiDonnees { get; set; } 
        public bool? VisiSousTraitance { get; set; } 
        public string VisiJusitifNonRealise { get; set; } 
        public string VisiSousTraitant { get; set; } 
        public string VisiMotifs { get; set; } 
        public bool? VisiSousTraitanceInterne { get; set; } 
        /// <summary>
        /// A plain bool, as on Visite, so a missing value reads as false rather than null.
        /// </summary>
        public bool VisiSousTraitanceExterne { get; set; } 
        public int? VisiClassementNature { get; set; } 
        public DateTime? VisiDateCreation { get; set; } 
        public DateTime? VisiDateMAJ { get; set; } 
        public string VisiMAJUtilisateur { get; set; } 
        public eStatutDossier? VisiStatutDossier { get; set; } 
        public eTypeVisite? VisiType { get; set; } 
        public bool? VisiVersionFinale { get; set; } 
        public int? VisiClassementEnCours { get; set; } 
        public Guid? FactureID { get; set; } 
        public bool? VisiSurfaceMinimaleRespectee { get; set; } 
        public DateTime? VisiDateEnvoiAnnexe3 { get; set; } 
        public bool? VisiReponseProprietaire { get; set; } 
        public int? VisiCapaciteDemandee { get; set; } 
        public string VisiNumeroDossier { get; set; } 
        public DateTime? VisiDateSuppr { get; set; } 
        public eGrilleVisite? VisiGrille { get; set; }
    }
}
