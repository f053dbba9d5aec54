/*
 * An Entity Framework entity for a visit, also XML-serialisable through ISerializableObject.
 * Mapped columns hold the dossier, classification, status, dates, subcontracting and commission
 * data. NotMapped members hold offline and working state that is never written to the table.
 * XmlIgnore keeps most navigations and the working fields out of the XML. The Meuble navigation is
 * the only one left without XmlIgnore, so it is serialised with the visit.
 */
using Jalvoto.Glam.Models.Enums;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Xml.Serialization;

namespace Jalvoto.Glam.Models
{
    public class Visite : ISerializableObject
    {
        public Visite()
        {
            // Invoice lines start as an empty set so they can be added before the visit is saved.
            this.LigneFacture = new HashSet<LigneFacture>();
        }

        /// <summary>
        /// Navigations that carry XmlIgnore are left out of the XML, so serialised output keeps
        /// their foreign key IDs but not the related entities.
        /// </summary>
        [XmlIgnore]
        public virtual Facture Facture { get; set; }


        [ForeignKey("Facture")]
        public Nullable<System.Guid> FactureID { get; set; }

        [XmlIgnore]
        public virtual ICollection<LigneFacture> LigneFacture { get; set; }
        /// <summary>
        /// This is the only navigation without XmlIgnore, so serialising a visit also writes its
        /// Meuble. MeubleID is non-nullable, so every visit must belong to a Meuble.
        /// </summary>
        public virtual Meuble Meuble { get; set; }
        [ForeignKey("Meuble")]
        public System.Guid MeubleID { get; set; }

        [XmlIgnore]
        public virtual Organisme Organisme { get; set; }
        [ForeignKey("Organisme")]
        public Nullable<System.Guid> OrganismeID { get; set; }

        /// <summary>
        /// Two separate user references exist: this one and VisiExtractionUtilisateur. Each
        /// ForeignKey attribute names its own navigation, so the two IDs stay distinct.
        /// </summary>
        [XmlIgnore]
        public virtual Utilisateur Utilisateur { get; set; }
        [ForeignKey("Utilisateur")]
        public Nullable<System.Guid> UtilisateurID { get; set; }
        public Nullable<System.DateTime> VisiAlerteDate { get; set; }
        [StringLength(250)]
        public string VisiAlerteTexte { get; set; }
        public Nullable<int> VisiCapaciteDemandee { get; set; }
        public string VisiQualification { get; set; }
        public Nullable<int> VisiClassement { get; set; }

        public Nullable<int> VisiClassementDemande { get; set; }
        public Nullable<int> VisiClassementEnCours { get; set; }
        public Nullable<int> VisiClassementNature { get; set; }
        public Nullable<System.DateTime> VisiDate { get; set; }
        public Nullable<System.DateTime> VisiDateCreation { get; set; }
        public Nullable<System.DateTime> VisiDateEmissionDoc { get; set; }
        public Nullable<System.DateTime> VisiDateEnvoiAnnexe3 { get; set; }
        public Nullable<System.DateTime> VisiDateMAJ { get; set; }
        public Nullable<System.DateTime> VisiDateReglementaire { get; set; }
        public Nullable<System.DateTime> VisiDateSuppr { get; set; }
        public string VisiDonnees { get; set; }
        public Nullable<bool> VisiExtraction { get; set; }
        public Nullable<System.DateTime> VisiExtractionDate { get; set; }

        [XmlIgnore]
        public virtual Utilisateur VisiExtractionUtilisateur { get; set; }
        [ForeignKey("VisiExtractionUtilisateur")]
        public Nullable<System.Guid> VisiExtractionUtilisateurID { get; set; }
        [StringLength(250)]
        public string VisiJusitifNonRealise { get; set; }
        [StringLength(50)]
        public string VisiMAJUtilisateur { get; set; }
        [StringLength(250)]
        public string VisiMotifs { get; set; }
        [StringLength(20)]
        public string VisiNumeroDossier { get; set; }

        public Nullable<bool> VisiReponseProprietaire { get; set; }
        public Nullable<bool> VisiSousTraitance { get; set; }
        /// <summary>
        /// Unlike the other subcontracting flags, this one is a plain bool: it defaults to false
        /// and can never be null.
        /// </summary>
        public bool VisiSousTraitanceExterne { get; set; }
        public Nullable<bool> VisiSousTraitanceInterne { get; set; }
        [StringLength(50)]
        public string VisiSousTraitant { get; set; }
        public Nullable<eStatutVisite> VisiStatut { get; set; }
        public Nullable<eStatutDossier> VisiStatutDossier { get; set; }
        public Nullable<bool> VisiSurfaceMinimaleRespectee { get; set; }

        /// <summary>
        /// The Guid key is generated by the database on insert.
        /// </summary>
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        [Key()]
        public System.Guid VisiteID { get; set; }

        /// <summary>
        /// A self-reference to another Visite, through VisiteReferenceID, which is null when the
        /// visit refers to none.
        /// </summary>
        [XmlIgnore]
        public virtual Visite VisiteReference { get; set; }
        [ForeignKey("VisiteReference")]
        public Nullable<System.Guid> VisiteReferenceID { get; set; }
        public Nullable<eTypeVisite> VisiType { get; set; }
        public Nullable<int> VisiVersion { get; set; }
        public Nullable<bool> VisiVersionFinale { get; set; }
        public Nullable<Models.Enums.eGrilleVisite> VisiGrille { get; set; }

        /// <summary>
        /// These provisional IDs are NotMapped, so they are never stored in the table. They still
        /// appear in the XML, because they are settable and not XmlIgnore.
        /// </summary>
        [NotMapped]
        public Guid MeubleIDProvisoire { get; set; }
        [NotMapped]
        public Guid VisiteIDProvisoire { get; set; }
        [NotMapped]
        public Guid? VisiteReferenceIDProvisoire { get; set; }
        /// <summary>
        /// TableName and Prefix are get-only constants with no backing column, and XmlIgnore also
        /// keeps them out of the XML.
        /// </summary>
        [NotMapped]
        
        [XmlIgnore]
        public string TableName => "Visite";

        [NotMapped]

        [XmlIgnore]
        public string Prefix => "";
        [NotMapped][XmlIgnore]
        public bool ExisteOffline { get; set; }
        [NotMapped]
        [XmlIgnore]
        public string Infos { get; set; }

        public void OnSerializing()
        {

        }

        /// <summary>
        /// Any call throws NotSupportedException, whatever the argument values, and actionFin is
        /// never invoked.
        /// </summary>
        public void SynchronizeIntoBase(bool pourAnnulation = false, bool entiteSeule = false, Action actionFin = null)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The list of versions is NotMapped and XmlIgnore, so it exists only in memory and is
        /// never loaded by Entity Framework; it is null until code assigns it.
        /// </summary>
        [NotMapped]
        [XmlIgnore]
        public List<Visite> Versions { get; set; }

        [NotMapped]
        [XmlIgnore]
        public string ErreurNumeroDossierVisite { get; set; }

        public Nullable<DateTime> VisiDateEnvoiCommission { get; set; }
        public Nullable<DateTime> VisiDateValidationCommission { get; set; }
        public Nullable<Models.Enums.eReponseCommission> VisiReponseCommission { get; set; }
        public string VisiNomRepresentant { get; set; }
        public string VisiPrenomRepresentant { get; set; }

        public string VisiEnqueteurs { get; set; }

        [NotMapped]
        [XmlIgnore]
        public bool SynchroniseOK { get; set; }
    }
}
