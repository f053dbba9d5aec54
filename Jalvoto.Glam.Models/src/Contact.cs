/*
 * Defines the Contact database entity and ContactUpdateModel, which carries the same stored
 * columns. Contact links to an organisation, country, title, tariff grid and extraction user, and
 * to four sets of Meuble rows. It implements ISerializableObject with properties that are neither
 * stored nor XML-serialized. It also builds two display names from its name, company and commune
 * fields. Most navigation properties are marked XmlIgnore, so XML output holds mainly the scalar
 * columns.
 */
using Jalvoto.Glam.Models.Enums;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Text;
using System.Xml.Serialization;

namespace Jalvoto.Glam.Models
{
    public class Contact : ISerializableObject
    {
        /// <summary>
        /// Starts each of the four Meuble collections as an empty HashSet, so code can add to them
        /// or loop over them on a new Contact without a null check.
        /// </summary>
        public Contact()
        {
            MeubleCentraleResa = new HashSet<Meuble>();
            MeubleMandataire = new HashSet<Meuble>();
            MeubleOfficeTourisme = new HashSet<Meuble>();
            MeubleProprietaire = new HashSet<Meuble>();
        }

        [StringLength(5)]
        public string CommuneID { get; set; }
        public Guid? CompteInternetID { get; set; }

        /// <summary>
        /// The key is marked as generated by the store on insert.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public Guid ContactID { get; set; }
        public bool? ContActif { get; set; }

        [StringLength(80)]
        public string ContAdresse1 { get; set; }

        [StringLength(80)]
        public string ContAdresse2 { get; set; }

        [StringLength(80)]
        public string ContAdresse3 { get; set; }

        [StringLength(32)]
        public string ContBureauDistrib { get; set; }

        [StringLength(10)]
        public string ContCedex { get; set; }

        [StringLength(50)]
        public string ContCivilite { get; set; }

        [StringLength(10)]
        public string ContCodePostal { get; set; }

        [StringLength(50)]
        public string ContCommNom { get; set; }
        public DateTime? ContDateCreation { get; set; }
        public DateTime? ContDateDemande { get; set; }
        public DateTime? ContDateEnvoiDoc { get; set; }
        public DateTime? ContDateMAJ { get; set; }
        public DateTime? ContDateSuppr { get; set; }

        [StringLength(100)]
        public string ContEmail { get; set; }
        public bool? ContExtraction { get; set; }
        public DateTime? ContExtractionDate { get; set; }
        /// <summary>
        /// XmlIgnore keeps XmlSerializer from following this navigation. Only
        /// ContExtractionUtilisateurID is written.
        /// </summary>
        [XmlIgnore]
        public virtual Utilisateur ContExtractionUtilisateur { get; set; }
        /// <summary>
        /// The ForeignKey attribute names the navigation above, which ties this nullable ID to
        /// ContExtractionUtilisateur.
        /// </summary>
        [ForeignKey("ContExtractionUtilisateur")]
        public Guid? ContExtractionUtilisateurID { get; set; }

        public int? ContFactureNumero { get; set; }

        [StringLength(20)]
        public string ContFax { get; set; }

        [StringLength(20)]
        public string ContIdentifiant { get; set; }

        [StringLength(200)]
        public string ContIdentifiantCompta { get; set; }

        [StringLength(10)]
        public string ContIDExterne { get; set; }

        [StringLength(50)]
        public string ContMAJUtilisateur { get; set; }

        [StringLength(500)]
        public string ContMemo { get; set; }

        [StringLength(100)]
        public string ContNom { get; set; }

        [StringLength(50)]
        public string ContPortable { get; set; }

        [StringLength(100)]
        public string ContPrenom { get; set; }
        public bool? ContProspect { get; set; }

        [StringLength(150)]
        public string ContRaisonSociale { get; set; }

        [StringLength(150)]
        public string ContNomEtablissement { get; set; }

        [StringLength(100)]
        public string ContSiteWeb { get; set; }

        [StringLength(20)]
        public string ContTelephone { get; set; }

        /// <summary>
        /// Nullable, so a contact can exist without a type.
        /// </summary>
        public eTypeContact? ContType { get; set; }
        public bool EstInternet { get; set; }
        public Guid? UtilisateurID { get; set; }

        [XmlIgnore]
        public virtual GrilleTarifaire GrilleTarifaire { get; set; }

        [ForeignKey("GrilleTarifaire")]
        public Guid? GrilleTarifaireID { get; set; }

        /// <summary>
        /// Four separate collections hold the Meuble rows linked to this contact, one for each
        /// role. All four are excluded from XML.
        /// </summary>
        [XmlIgnore]
        public virtual ICollection<Meuble> MeubleCentraleResa { get; set; }

        [XmlIgnore]
        public virtual ICollection<Meuble> MeubleMandataire { get; set; }

        [XmlIgnore]
        public virtual ICollection<Meuble> MeubleOfficeTourisme { get; set; }

        [XmlIgnore]
        public virtual ICollection<Meuble> MeubleProprietaire { get; set; }

        [XmlIgnore]
        public virtual Organisme Organisme { get; set; }

        [ForeignKey("Organisme")]
        public Guid? OrganismeID { get; set; }

        /// <summary>
        /// Unlike the other navigations, this one has no XmlIgnore, so XmlSerializer also writes
        /// the linked Pays.
        /// </summary>
        public virtual Pays Pays { get; set; }

        /// <summary>
        /// The key is limited to five characters and is tied to the Pays navigation above.
        /// </summary>
        [ForeignKey("Pays")]
        [StringLength(5)]
        public string PaysID { get; set; }


        [XmlIgnore]
        public virtual Titre Titre { get; set; }

        [ForeignKey("Titre")]
        public int? TitreID { get; set; }


        /// <summary>
        /// NotMapped keeps this identifier out of the database. It is still included in XML
        /// serialization because it has no XmlIgnore.
        /// </summary>
        [NotMapped]
        public Guid? ContactIDProvisoire { get; set; }

        #region IGlamSerialisable
        /// <summary>
        /// The ISerializableObject members are both NotMapped and XmlIgnore, so they are neither
        /// stored nor written to XML. TableName returns the fixed string "Contact" and Prefix
        /// returns an empty string.
        /// </summary>
        [NotMapped]
        [XmlIgnore]
        public string TableName => "Contact";
        [NotMapped]
        [XmlIgnore]
        public string Prefix => "";

        /// <summary>
        /// These two settable members are held only on the in-memory object.
        /// </summary>
        [NotMapped]
        [XmlIgnore]
        public bool ExisteOffline { get; set; }

        [NotMapped]
        [XmlIgnore]
        public string Infos { get; set; }


        /// <summary>
        /// Does nothing before serialization.
        /// </summary>
        public void OnSerializing()
        {
        }
        public void SynchronizeIntoBase(bool pourAnnulation = false, bool entiteSeule = false, Action actionFin = null)
        {
            throw new NotImplementedException("SynchronizeIntoBase");
        }
        #endregion

        /// <summary>
        /// A non-empty ContRaisonSociale is returned alone. Otherwise ContCivilite, ContPrenom and
        /// ContNom are joined, with a space added only when text is already present, so no space
        /// leads or trails. For example, ContCivilite "Mme" with ContNom "B" and no ContPrenom
        /// gives "Mme B".
        /// </summary>
        [NotMapped]
        [XmlIgnore]
        public string NomComplet
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                if (!string.IsNullOrEmpty(ContRaisonSociale))
                {
                    sb.Append(ContRaisonSociale);
                }
                else
                {
                    if (!string.IsNullOrEmpty(ContCivilite))
                    {
                        sb.Append(ContCivilite);
                    }
                    if (!string.IsNullOrEmpty(ContPrenom))
                    {
                        if (sb.Length > 0)
                        {
                            sb.Append(" ");
                        }
                        sb.Append(ContPrenom);
                    }
                    if (!string.IsNullOrEmpty(ContNom))
                    {
                        if (sb.Length > 0)
                        {
                            sb.Append(" ");
                        }
                        sb.Append(ContNom);
                    }
                }
                return sb.ToString();
            }
        }
        /// <summary>
        /// The name part is ContRaisonSociale alone, or else ContNom followed by a space and
        /// ContPrenom. ContCommNom is then added after " - " only when something came before it.
        /// For example, ContNom "B", ContPrenom "A" and ContCommNom "C" give "B A - C", and
        /// ContRaisonSociale "R" with ContCommNom "C" gives "R - C".
        /// </summary>
        [NotMapped]
        [XmlIgnore]
        public string NomPrenomCommune
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                if (!string.IsNullOrEmpty(ContRaisonSociale))
                {
                    sb.Append(ContRaisonSociale);
                }
                else
                {
                    if (!string.IsNullOrEmpty(ContNom))
                    {
                        sb.Append(ContNom);
                    }
                    if (!string.IsNullOrEmpty(ContPrenom))
                    {
                        sb.Append(" ");
                        sb.Append(ContPrenom);
                    }
                }
                if (!string.IsNullOrEmpty(ContCommNom))
                {
                    if (sb.Length > 0)
                    {
                        sb.Append(" - ");
                    }
                    sb.Append(ContCommNom);
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// Propriété qui n'entre pas en compte en base de données
        /// Est utilisée pour notifier à l'interface si une des
        /// synchronisation a mal fonctionné
        /// </summary>
        [NotMapped]
        [XmlIgnore]
        public bool SynchroniseOK { get; set; }
    }

    /// <summary>
    /// Carries Contact's stored scalar columns under the same names and types. It has no navigation
    /// properties, no key or length attributes, and no computed names, so it holds only plain
    /// values.
    /// </summary>
    public class ContactUpdateModel
    {
        public Guid ContactID { get; set; }
        public eTypeContact? ContType { get; set; }
        public int? TitreID { get; set; }
        public string ContCivilite { get; set; }
        public string ContNom { get; set; }
        public string ContPrenom { get; set; }
        public string ContRaisonSociale { get; set; }
        public string ContTelephone { get; set; }
        public string ContPortable { get; set; }
        public string ContEmail { get; set; }
        public string ContFax { get; set; }
        public string ContSiteWeb { get; set; }
        public string CommuneID { get; set; }
        public string ContCommNom { get; set; }
        public string ContCodePostal { get; set; }
        public string ContAdresse1 { get; set; }
        public string ContAdresse2 { get; set; }
        public string ContAdresse3 { get; set; }
        public string ContBureauDistrib { get; set; }
        public string ContCedex { get; set; }
        public string PaysID { get; set; }
        public string ContMemo { get; set; }
        public DateTime? ContDateMAJ { get; set; }
        public string ContMAJUtilisateur { get; set; }
        public string ContIDExterne { get; set; }
        public DateTime? ContDateCreation { get; set; }
        public bool? ContActif { get; set; }
        public bool? ContExtraction { get; set; }
        public DateTime? ContExtractionDate { get; set; }
        public Guid? ContExtractionUtilisateurID { get; set; }
        public bool? ContProspect { get; set; }
        public string ContIdentifiant { get; set; }
        public int? ContFactureNumero { get; set; }
        public DateTime? ContDateDemande { get; set; }
        public DateTime? ContDateEnvoiDoc { get; set; }
        public Guid? OrganismeID { get; set; }
        public string ContIdentifiantCompta { get; set; }
        public DateTime? ContDateSuppr { get; set; }
        public Guid? GrilleTarifaireID { get; set; }
        public Guid? CompteInternetID { get; set; }
        public bool EstInternet { get; set; }
        public Guid? UtilisateurID { get; set; }
        public string ContNomEtablissement { get; set; }
    }
}
