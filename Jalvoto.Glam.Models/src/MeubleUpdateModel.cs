/*
 * Repeats Meuble's stored scalar fields, its foreign-key Guids and its Classement list, with no
 * data annotations. It leaves out the other navigations, the [NotMapped] members and the computed
 * display properties. No method here copies values to or from a Meuble, so that mapping is done
 * elsewhere, field by field.
 */
using System;
using System.Collections.Generic;
using Jalvoto.Glam.Models.Enums;

namespace Jalvoto.Glam.Models;

public class MeubleUpdateModel
{
    /// <summary>
    /// MeubleID is the only non-nullable Guid, so it reads as Guid.Empty unless the caller sets it.
    /// </summary>
    public Guid MeubleID { get; set; }
    public Guid? ProprietaireID { get; set; }
    public Guid? MandataireID { get; set; }
    public Guid? OfficeTourismeID { get; set; }
    public Guid? CentraleResaID { get; set; }
    public Guid? TerritoireID { get; set; }
    /// <summary>
    /// Same meaning as on Meuble: 1 and 2 pick the owner or the agent when InfoDemandeur is read on
    /// the entity.
    /// </summary>
    public int? MeubNatureDemandeur { get; set; }
    public string? MeubIdExterne { get; set; }
    public string? MeubIdExterneSIT { get; set; }
    public string? MeubLatitude { get; set; }
    public string? MeubLongitude { get; set; }
    public string? CommuneID { get; set; }
    public string? MeubCodePostal { get; set; }
    public string? MeubAdresse1 { get; set; }
    public string? MeubAdresse2 { get; set; }
    public string? MeubAdresse3 { get; set; }
    public int? MeubClassementEnCours { get; set; }
    public int? MeubNbPieces { get; set; }
    public double? MeubSurface { get; set; }
    public DateTime? MeubDateMAJ { get; set; }
    public string? MeubMAJUtilisateur { get; set; }
    public DateTime? MeubDateCreation { get; set; }
    public int? MeubNbPersonnes { get; set; }
    public int? MeubEtage { get; set; }
    public string? MeubObservations { get; set; }
    public bool? MeubExtraction { get; set; }
    public DateTime? MeubExtractionDate { get; set; }
    public Guid? MeubExtractionUtilisateurID { get; set; }
    public eTypeLogement? MeubType { get; set; }
    public eTypeMeuble? MeubTypeMeuble { get; set; }
    public bool? MeubAdherentOT { get; set; }
    public DateTime? MeubDateDerniereVisite { get; set; }
    public Guid? OrganismeID { get; set; }
    public string? MeubTelephone { get; set; }
    public string? MeubNumeroMeuble { get; set; }
    public DateTime? MeubDateSuppr { get; set; }
    /// <summary>
    /// A non-nullable bool, so it stays false when the field is left out.
    /// </summary>
    public bool EstInternet { get; set; }
    public Guid? UtilisateurId { get; set; }

    /// <summary>
    /// There is no constructor, so Classement stays null unless a value is assigned.
    /// </summary>
    public virtual List<Classement> Classement { get; set; }

    /// <summary>
    /// These trailing fields match the five unannotated properties at the end of Meuble.
    /// </summary>
    public bool MeubEstDemarcheVelo { get; set; }
    public string? MeubSiret { get; set; }
    public string? MeubNomItineraireProximite { get; set; }

    public string? MeubDetailItineraireProximite { get; set; }

    public string? MeubRemarques { get; set; }

}
