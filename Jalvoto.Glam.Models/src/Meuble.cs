/*
 * Describes a furnished rental. It stores address and geolocation fields, size and capacity, and
 * the demandeur kind, plus links to owner, agent, tourist office, booking centre, territory,
 * commune and organisme contacts. Navigation sets hang off it for access, descriptions, media,
 * rates, users and visits. It implements ISerializableObject for XML. [XmlIgnore] decides which
 * links and collections are written out, and [NotMapped] members hold in-memory state and text
 * that never reaches the table. The computed properties at the end build display text: NomMeuble
 * joins InfoMeuble, which is address based, and Demandeur, which comes from the contact chosen by
 * MeubNatureDemandeur.
 */
using Jalvoto.Glam.Models.Enums;
using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Xml.Serialization;

namespace Jalvoto.Glam.Models;

/// <summary>
/// ISerializableObject ties this class to TableName, Prefix, OnSerializing and SynchronizeIntoBase,
/// which appear further down.
/// </summary>
public class Meuble : ISerializableObject
{
    [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
    [Key]
    public Guid MeubleID { get; set; }
    [ForeignKey("Proprietaire")]
    public Guid? ProprietaireID { get; set; }
    [ForeignKey("Mandataire")]
    public Guid? MandataireID { get; set; }
    [ForeignKey("OfficeTourisme")]
    public Guid? OfficeTourismeID { get; set; }
    [ForeignKey("CentraleResa")]
    public Guid? CentraleResaID { get; set; }
    [ForeignKey("Territoire")]
    public Guid? TerritoireID { get; set; }
    /// <summary>
    /// Read by InfoDemandeur: 1 selects Proprietaire, 2 selects Mandataire, and any other value or
    /// null selects nobody.
    /// </summary>
    public int? MeubNatureDemandeur { get; set; }
    [StringLength(20)]
    public string? MeubIdExterne { get; set; }
    [StringLength(20)]
    public string? MeubIdExterneSIT { get; set; }
    [StringLength(20)]
    public string? MeubLatitude { get; set; }
    [StringLength(20)]
    public string? MeubLongitude { get; set; }
    [StringLength(5)]
    [ForeignKey("Commune")]
    public string? CommuneID { get; set; }
    [StringLength(10)]
    public string? MeubCodePostal { get; set; }
    [StringLength(80)]
    public string? MeubAdresse1 { get; set; }
    [StringLength(80)]
    public string? MeubAdresse2 { get; set; }
    [StringLength(80)]
    public string? MeubAdresse3 { get; set; }
    public int? MeubClassementEnCours { get; set; }
    public int? MeubNbPieces { get; set; }
    public double? MeubSurface { get; set; }
    public DateTime? MeubDateMAJ { get; set; }
    [StringLength(50)]
    public string? MeubMAJUtilisateur { get; set; }
    public DateTime? MeubDateCreation { get; set; }
    public int? MeubNbPersonnes { get; set; }
    public int? MeubEtage { get; set; }
    [StringLength(500)]
    public string? MeubObservations { get; set; }
    public bool? MeubExtraction { get; set; }
    public DateTime? MeubExtractionDate { get; set; }
    [ForeignKey("MeubExtractionUtilisateur")]
    public Guid? MeubExtractionUtilisateurID { get; set; }
    public eTypeLogement? MeubType { get; set; }
    public eTypeMeuble? MeubTypeMeuble { get; set; }
    public bool? MeubAdherentOT { get; set; }
    public DateTime? MeubDateDerniereVisite { get; set; }
    [ForeignKey("Organisme")]
    public Guid? OrganismeID { get; set; }
    [StringLength(20)]
    public string? MeubTelephone { get; set; }
    [StringLength(20)]
    public string? MeubNumeroMeuble { get; set; }
    public DateTime? MeubDateSuppr { get; set; }
    public bool EstInternet { get; set; }
    public Guid? UtilisateurId { get; set; }

    /// <summary>
    /// XmlSerializer skips every [XmlIgnore] member. Of the navigations, only Mandataire,
    /// Proprietaire, Commune and Classement are written to XML.
    /// </summary>
    [XmlIgnore]
    public virtual Utilisateur? MeubExtractionUtilisateur { get; set; }
    [XmlIgnore]
    public virtual Territoire? Territoire { get; set; }
    [XmlIgnore]
    public virtual Contact? CentraleResa { get; set; }
    public virtual Contact? Mandataire { get; set; }
    [XmlIgnore]
    public virtual Contact? OfficeTourisme { get; set; }
    public virtual Contact? Proprietaire { get; set; }
    [XmlIgnore]
    public virtual Organisme? Organisme { get; set; }
    public virtual Commune? Commune { get; set; }
    [XmlIgnore]
    public virtual ICollection<Acces> Acces { get; set; }
    [XmlIgnore]
    public virtual ICollection<Description> Description { get; set; }
    [XmlIgnore]
    public virtual ICollection<Multimedia> Multimedia { get; set; }
    [XmlIgnore]
    public virtual ICollection<Tarif> Tarif { get; set; }
    [XmlIgnore]
    public virtual ICollection<UtilisateurMeuble> UtilisateurMeuble { get; set; }
    [XmlIgnore]
    public virtual ICollection<Visite> Visite { get; set; }
    /// <summary>
    /// Classement is a List that the constructor does not create, unlike the six sets below it, so
    /// it stays null until assigned or loaded.
    /// </summary>
    public virtual List<Classement> Classement { get; set; }

    /// <summary>
    /// Starts six collections as empty sets so new furnished rentals can take children without null
    /// checks.
    /// </summary>
    public Meuble()
    {
        Acces = new HashSet<Acces>();
        Description = new HashSet<Description>();
        Multimedia = new HashSet<Multimedia>();
        Tarif = new HashSet<Tarif>();
        UtilisateurMeuble = new HashSet<UtilisateurMeuble>();
        Visite = new HashSet<Visite>();
    }

    /// <summary>
    /// These provisoire Guids and the flags after them are [NotMapped]: they exist only on the
    /// in-memory object and are never saved.
    /// </summary>
    [NotMapped]
    public Guid ProprietaireIDProvisoire { get; set; }
    [NotMapped]
    public Guid MandataireIDProvisoire { get; set; }
    [NotMapped]
    public Guid MeubleIDProvisoire { get; set; }
    [NotMapped]
    public bool ExisteVisites { get; set; }
    [NotMapped]
    public string? PrestPrestations { get; set; }
    [NotMapped]
    public string? PrestConforts { get; set; }
    [NotMapped]
    public string? PrestEquipements { get; set; }
    [NotMapped]
    public string? PrestServices { get; set; }
    [NotMapped]
    public string? DescFr { get; set; }
    [NotMapped]
    public string? DescEn { get; set; }
    [NotMapped]
    public string? DescDe { get; set; }
    [NotMapped]
    public string? DescEs { get; set; }
    [NotMapped]
    public string? DescIT { get; set; }
    [NotMapped]
    public string? DescNL { get; set; }
    /// <summary>
    /// TableName is fixed to "Meuble" and Prefix to an empty string, and both are hidden from XML.
    /// </summary>
    [NotMapped]
    [XmlIgnore]
    public string? TableName => "Meuble";
    [NotMapped]
    [XmlIgnore]
    public string? Prefix => "";
    [NotMapped]
    [XmlIgnore]
    public bool ExisteOffline { get; set; }
    [NotMapped]
    [XmlIgnore]
    public bool EstProvisoire { get; set; }
    [NotMapped]
    [XmlIgnore]
    public string? Infos { get; set; }

    /// <summary>
    /// Runs nothing before serialization.
    /// </summary>
    public void OnSerializing()
    {
    }

    /// <summary>
    /// Like Visite and Contact, a meublé is not synchronised through this path: the managers do it.
    /// </summary>
    public void SynchronizeIntoBase(bool pourAnnulation = false, bool entiteSeule = false, Action? actionFin = null)
    {
        // Every call throws, whatever the arguments.
        throw new NotSupportedException();
    }

    [NotMapped]
    [XmlIgnore]
    public string? NomMeuble
    {
        get
        {
            // Always contains " / ", even when both sides are empty. For example, address text "1
            // rue A - 73000 Ville" with no demandeur gives "1 rue A - 73000 Ville / ".
            var info = new StringBuilder();
            info.Append(InfoMeuble);
            info.Append(" / ");
            info.Append(Demandeur);
            return info.ToString();
        }
    }
    [NotMapped]
    [XmlIgnore]
    public string? Demandeur
    {
        get
        {
            // Gives null when no contact is selected, so NomMeuble then appends nothing after the
            // separator.
            return InfoDemandeur == null ? null : InfoDemandeur.NomComplet;
        }
    }
    public Contact? InfoDemandeur
    {
        get
        {
            // GetValueOrDefault turns a null nature into 0, which matches no case and falls
            // through to null.
            switch (MeubNatureDemandeur.GetValueOrDefault())
            {
                case 1: return Proprietaire;
                case 2: return Mandataire;
            }

            return null;
        }
    }
    public string? InfoMeuble
    {
        get
        {
            // Trace: Adresse1 null, Adresse2 "Bât B", CodePostal "73000" and commune name "Ville"
            // give "Bât B - 73000 Ville". MeubAdresse3 is never used.
            var info = new StringBuilder();
            info.Append(MeubAdresse1);
            if (!string.IsNullOrEmpty(MeubAdresse2))
            {
                if (info.Length > 0)
                    info.Append(" - ");
                info.Append(MeubAdresse2);
            }
            // The commune name is added only inside this branch, so without a postal code the
            // commune is left out entirely.
            if (!string.IsNullOrEmpty(MeubCodePostal))
            {
                if (info.Length > 0)
                    info.Append(" - ");
                info.Append(MeubCodePostal);
                // The buffer already holds the postal code at this point, so the space is always
                // added. If Commune is null, the text ends with "73000 ".
                if (info.Length > 0)
                    info.Append(" ");
                info.Append(Commune?.CommNom);
            }
            return info.ToString();
        }
    }
    /// <summary>
    /// These five properties carry no annotations, unlike the [NotMapped] members around them.
    /// </summary>
    public bool MeubEstDemarcheVelo { get; set; }
    public string? MeubSiret { get; set; }
    public string? MeubNomItineraireProximite { get; set; }

    public string? MeubDetailItineraireProximite { get; set; }

    public string? MeubRemarques { get; set; }

    /// <summary>
    /// An in-memory flag only, kept out of both the table and XML.
    /// </summary>
    [NotMapped]
    [XmlIgnore]
    public bool SynchroniseOK { get; set; }

}
