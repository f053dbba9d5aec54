/*
 * Exposes a visit's classification, furnished-unit address, owner, agent and organisation data as
 * nullable strings computed on each read, plus a PDF file name. Most getters use null-conditional
 * access and return null when a source is missing. The Orga... properties read
 * SourceTechnicienOrganisme directly, so it must be set before they are read.
 * NbTotalPointsObligatoires and CapaciteAudite are plain values that the caller fills in.
 */
using Jalvoto.Glam.Models.DTO.Document.Partial;
using System;

namespace Jalvoto.Glam.Models.DTO.Edition
{
    public class DecisionDto
    {
        public ContactDocumentDto? SourceMandataire { get; set; }
        public ContactDocumentDto? SourceProprietaire { get; set; }
        public Visite? SourceVisite { get; set; }
        public TechnicienOrganismeDocumentDto? SourceTechnicienOrganisme { get; set; }

        public string FileName
        {
            get
            {
                // A null dossier number leaves two adjacent underscores: "DecisionClassement__"
                // followed by the date and ".pdf". The date is today's local date, so it changes
                // with the day of the call.
                return $"DecisionClassement_{VisiNumeroDossier}_{DateTime.Today.ToString("dd-MM-yyyy")}.pdf";
            }
        }

        public string? VisiClassement => SourceVisite?.VisiClassement.ToString();
        /// <summary>
        /// The singular is used only when the classification equals exactly 1: 1 gives "1 étoile"
        /// and 3 gives "3 étoiles". With no visit the comparison is false and the result is "
        /// étoiles".
        /// </summary>
        public string? Classement => SourceVisite?.VisiClassement == 1 ? VisiClassement + " étoile" : VisiClassement + " étoiles";

        /// <summary>
        /// A null CapaciteAudite gives an empty string rather than null, because Nullable.ToString
        /// returns "" when there is no value.
        /// </summary>
        public string? NombrePersonnes => CapaciteAudite.ToString();
        public string? Personnes => SourceVisite?.VisiCapaciteDemandee.ToString();

        public string? VisiDateEmissionDoc => SourceVisite?.VisiDateEmissionDoc?.ToString("dd/MM/yyyy");

        public string? VisiNumeroDossier => SourceVisite?.VisiNumeroDossier;

        public string? MeubAdresse1 => SourceVisite?.Meuble?.MeubAdresse1;
        public string? MeubAdresse2 => SourceVisite?.Meuble?.MeubAdresse2;
        public string? MeubAdresse3 => SourceVisite?.Meuble?.MeubAdresse3;
        public string? MeubCodePostal => SourceVisite?.Meuble?.MeubCodePostal;
        public string? MeubVille => SourceVisite?.Meuble?.Commune?.CommNom;
        public string? MeubNumeroMeuble => SourceVisite?.Meuble?.MeubNumeroMeuble;

        public string? ClassementActuelMeuble => SourceVisite?.VisiClassementEnCours.ToString();
        public string? ClassementDemandeMeuble => SourceVisite?.VisiClassementDemande.ToString();

        public string? CapaciteDemandeeMeuble => SourceVisite?.VisiCapaciteDemandee.ToString();
        public string? CapaciteMeuble => SourceVisite?.VisiCapaciteDemandee.ToString();

        public string? NbTotalPointsObligatoires { get; set; }

        public string? PropNom => SourceProprietaire?.Nom;
        public string? RaisonSociale => SourceProprietaire?.RaisonSociale;
        public string? PropPrenom => SourceProprietaire?.Prenom;
        public string? PropAdresse => SourceProprietaire?.Adresse;
        public string? PropCodePostal => SourceProprietaire?.CodePostal;
        public string? PropVille => SourceProprietaire?.Commune;
        public string? PropPays => SourceProprietaire?.Pays;
        /// <summary>
        /// The mobile number is used when it is non-empty, otherwise the landline. MandTel below
        /// reads only Telephone.
        /// </summary>
        public string? PropTel => !String.IsNullOrEmpty(SourceProprietaire?.Portable) ? SourceProprietaire?.Portable : SourceProprietaire?.Telephone;
        public string? PropEmail => SourceProprietaire?.Email;

        public string? MandRaisonSociale => SourceMandataire?.RaisonSociale;
        public string? MandNom => SourceMandataire?.Nom;
        public string? MandPrenom => SourceMandataire?.Prenom;
        public string? MandAdresse => SourceMandataire?.Adresse;
        public string? MandCodePostal => SourceMandataire?.CodePostal;
        public string? MandVille => SourceMandataire?.Commune;
        public string? MandPays => SourceMandataire?.Pays;
        public string? MandTel => SourceMandataire?.Telephone;
        public string? MandEmail => SourceMandataire?.Email;

        /// <summary>
        /// Reads SourceTechnicienOrganisme without a null check, so reading any of these five
        /// properties while it is unset throws NullReferenceException.
        /// </summary>
        public string? OrgaCommune => SourceTechnicienOrganisme.CommuneOrganisme;
        public string? OrgaLogoOrganisme => SourceTechnicienOrganisme.OrgaFileNameLogo;
        public string? OrgaTimbre => SourceTechnicienOrganisme.OrgaFileNameTimbre;
        public string? OrgaSignatureOrganisme => SourceTechnicienOrganisme.OrgaFileNameSignatureOrga;
        public string? OrgaNomRepresentant => SourceTechnicienOrganisme.OrgaNomRepresentant;

        public int? CapaciteAudite { get; set; }
    }
}
