/*
 * Gathers what a PDF control grid prints about a visit, each as a string computed on every read.
 * This covers requester, owner and agent contacts, furnished-unit details, classification, score
 * totals, and organisation and inspector data. The data comes from four Source objects and a
 * criteria list set by the caller, and InfoDemandeur chooses which contact fills the ...Demandeur
 * fields. SourceVisite must be set before any Meuble, InfoDemandeur or NatureDemandeur read.
 * SourceTechnicienOrganisme must be set before any organisation or inspector read, since those
 * paths skip null checks.
 */
using Jalvoto.Glam.Models.DTO.Document.Partial;
using System;
using System.Collections.Generic;

namespace Jalvoto.Glam.Models.DTO.Edition
{
    public class GrilleControleDto
    {
        public ContactDocumentDto? SourceMandataire { get; set; }
        public ContactDocumentDto? SourceProprietaire { get; set; }
        public Visite? SourceVisite { get; set; }
        /// <summary>
        /// Throws when SourceVisite is null. The properties below that use this.Meuble?. guard only
        /// against a null Meuble.
        /// </summary>
        public Models.Meuble Meuble=> SourceVisite.Meuble;

        public TechnicienOrganismeDocumentDto? SourceTechnicienOrganisme { get; set; }

        public ResultatDto? SourceResultat { get; set; }

        private List<CritereDto> _Critere;

        public List<CritereDto> Critere
        {
            get
            {
                return _Critere;
            }
            set
            {
                // List does not override equality, so this is a reference comparison. The value,
                // including null, is stored whenever it is a different list.
                if (_Critere != value) _Critere = value;
            }
        }
        /// <summary>
        /// A MeubNatureDemandeur equal to 1 picks the owner, and NatureDemandeur then reads
        /// "Loueur". Any other value picks the agent.
        /// </summary>
        public ContactDocumentDto InfoDemandeur => (SourceVisite.Meuble.MeubNatureDemandeur != 1) ? SourceMandataire : SourceProprietaire;

        public virtual string FileName
        {
            get
            {
                return $"GrilleControle_{VisiNumeroDossier}_{DateTime.Today.ToString("dd-MM-yyyy")}.pdf";
            }
        }

        public string NatureDemandeur => (SourceVisite.Meuble.MeubNatureDemandeur != 1) ? "Mandataire" : "Loueur";
        /// <summary>
        /// Uses the company name when it is non-empty, else the full name. Both are null when the
        /// chosen contact is unset.
        /// </summary>
        public string DenominationDemandeur => !String.IsNullOrEmpty(InfoDemandeur?.RaisonSociale) ? InfoDemandeur?.RaisonSociale : InfoDemandeur?.NomComplet;
        public string NomDemandeur => InfoDemandeur?.Nom;
        public string PrenomDemandeur => InfoDemandeur?.Prenom;
        public string CiviliteDemandeur => InfoDemandeur?.Civilite;
        public string AdresseDemandeur => InfoDemandeur?.Adresse;
        public string CodePostalDemandeur => InfoDemandeur?.CodePostal;
        public string CommuneDemandeur => InfoDemandeur?.Commune;
        public string PaysDemandeur => InfoDemandeur?.Pays;
        /// <summary>
        /// The mobile number is used when it is non-empty, otherwise the landline. The owner and
        /// agent properties below follow the same rule.
        /// </summary>
        public string TelephoneDemandeur => !String.IsNullOrEmpty(InfoDemandeur?.Portable) ? InfoDemandeur?.Portable : InfoDemandeur?.Telephone;
        public string CourrielDemandeur => InfoDemandeur?.Email;

        public string NomCompletProprietaire => SourceProprietaire?.NomComplet;
        public string NomProprietaire => SourceProprietaire?.Nom;
        public string PrenomProprietaire => SourceProprietaire?.Prenom;
        public string CiviliteProprietaire => SourceProprietaire?.Civilite;
        public string AdresseProprietaire => SourceProprietaire?.Adresse;
        public string CodePostalProprietaire => SourceProprietaire?.CodePostal;
        public string CommuneProprietaire => SourceProprietaire?.Commune;
        public string PaysProprietaire => SourceProprietaire?.Pays;
        public string TelephoneProprietaire => !String.IsNullOrEmpty(SourceProprietaire?.Portable) ? SourceProprietaire?.Portable : SourceProprietaire?.Telephone;
        public string CourrielProprietaire => SourceProprietaire?.Email;

        public string NomCompletMandataire => SourceMandataire?.NomComplet;
        public string NomMandataire => SourceMandataire?.Nom;
        public string PrenomMandataire => SourceMandataire?.Prenom;
        public string CiviliteMandataire => SourceMandataire?.Civilite;
        public string AdresseMandataire => SourceMandataire?.Adresse;
        public string CodePostalMandataire => SourceMandataire?.CodePostal;
        public string CommuneMandataire => SourceMandataire?.Commune;
        public string PaysMandataire => SourceMandataire?.Pays;
        public string TelephoneMandataire => !String.IsNullOrEmpty(SourceMandataire?.Portable) ? SourceMandataire?.Portable : SourceMandataire?.Telephone;
        public string CourrielMandataire => SourceMandataire?.Email;

        /// <summary>
        /// Null parts concatenate as empty strings, so with both lines missing the result is still
        /// "\n " (a newline then a space).
        /// </summary>
        public string AdresseMeuble => this.Meuble?.MeubAdresse2 + "\n " + this.Meuble?.MeubAdresse3;
        public string CodePostalMeuble => this.Meuble?.MeubCodePostal;
        public string CommuneMeuble => this.Meuble?.Commune?.CommNom;
        public string TelephoneMeuble => this.Meuble?.MeubTelephone;
        public string DenominationCommercialeMeuble => this.Meuble?.MeubAdresse1;

        /// <summary>
        /// A present visit with no current class, or class 0, gives "NC", and 3 gives "3*". With no
        /// visit the concatenation gives just "*". ClassementDemandeMeuble uses the same
        /// concatenation without the "NC" case.
        /// </summary>
        public string ClassementActuelMeuble => SourceVisite != null && SourceVisite.VisiClassementEnCours.GetValueOrDefault() == 0 ? "NC" : SourceVisite?.VisiClassementEnCours + "*";
        public string ClassementDemandeMeuble => SourceVisite?.VisiClassementDemande + "*";

        /// <summary>
        /// 4 gives "4 personnes" and a null capacity gives " personnes". CapaciteMeuble reads the
        /// same requested capacity as a bare number, or null when there is no visit.
        /// </summary>
        public string CapaciteDemandeeMeuble => SourceVisite?.VisiCapaciteDemandee + " personnes";
        public string CapaciteMeuble => SourceVisite?.VisiCapaciteDemandee.ToString();

        public string DateVisiteInspection => SourceVisite?.VisiDate?.ToString("dd/MM/yyyy");
        public string DateEmissionDocument => SourceVisite?.VisiDateEmissionDoc?.ToString("dd/MM/yyyy");

        public string? VisiNumeroDossier => SourceVisite?.VisiNumeroDossier;

        /// <summary>
        /// The null-conditional short-circuits the whole chain, so each score property is null, not
        /// an empty string, when SourceResultat is unset.
        /// </summary>
        public string NbTotalPointsObligatoires => SourceResultat?.A_PointsObligatoiresMeuble.ToString();
        public string NbMinimalPointsObligatoires => SourceResultat?.B_PointsObligatoiresMin.ToString();
        public string NbPointsObligatoiresAtteints => SourceResultat?.C_PointsObligatoiresAtteints.ToString();
        public string RespectDuSeuilPointsObligatoires => SourceResultat?.C4_RespectDuSeuilPointsObligatoires.ToString();
        public string NbPointsObligatoiresACompenser => SourceResultat?.D_PointsACompenser.ToString();
        public string NbTotalPointsCarteDisponibles => SourceResultat?.E_PointsALaCarte.ToString();
        public string NbPointsCarteARespecter => SourceResultat?.F_PoinsALaCarteARespecter.ToString();
        public string NbPointsCarteAAtteindre => SourceResultat?.G_PointsCarteAAtteindre.ToString();
        public string NbPointsCarteAtteints => SourceResultat?.H_PointsALaCarteMeuble.ToString();
        public string RespectDuSeuilNbPointsCarte => SourceResultat?.H2_RespectDuSeuilPointsCarte.ToString();
        public string AvisOrganisme => SourceResultat?.AvisOrganisme;


        public string NomOrganisme => SourceTechnicienOrganisme.NomOrganisme;
        public string SiretOrganisme => SourceTechnicienOrganisme.SiretOrganisme;
        /// <summary>
        /// Joins the two address properties with a space. Adresse1Organisme reads AdresseOrganisme
        /// and Adresse2Organisme reads Adresse1Organisme.
        /// </summary>
        public string AdresseOrganisme => this.Adresse1Organisme + " " + this.Adresse2Organisme;
        public string Adresse1Organisme => SourceTechnicienOrganisme.AdresseOrganisme;
        public string Adresse2Organisme => SourceTechnicienOrganisme.Adresse1Organisme;
        public string CodePostalOrganisme => SourceTechnicienOrganisme.CodePostalOrganisme;
        public string CommuneOrganisme => SourceTechnicienOrganisme.CommuneOrganisme;
        public string TelephoneOrganisme => SourceTechnicienOrganisme.TelephoneOrganisme;
        public string FaxOrganisme => SourceTechnicienOrganisme.FaxOrganisme;
        public string CourrielOrganisme => SourceTechnicienOrganisme.CourrielOrganisme;
        public string SiteInternetOrganisme => SourceTechnicienOrganisme.SiteInternetOrganisme;
        public string DateAccreditationOrganisme => SourceTechnicienOrganisme.DateAccreditationOrganisme;

        public string CiviliteInspecteur => SourceTechnicienOrganisme.CiviliteInspecteur;
        /// <summary>
        /// NomInspecteur must be non-null. Surname "sur" and given name "pre" give "SUR pre " with
        /// a trailing space. A null given name leaves "SUR" followed by two spaces.
        /// </summary>
        public string NomInspecteur => SourceTechnicienOrganisme.NomInspecteur.ToUpper() + " " + SourceTechnicienOrganisme.PrenomInspecteur + " ";
    }
}
