/*
 * Gathers the data for a letter about a visit: mandataire, owner, visit, inspecting organisation
 * and result. The requester is chosen from the Meuble's MeubNatureDemandeur, and every Loueur
 * field reads from that requester, so they all follow the same choice. Visit dates are formatted
 * day/month/year, and inspector names are adjusted for display.
 */
using Jalvoto.Glam.Models.DTO.Document.Partial;

namespace Jalvoto.Glam.Models.DTO.Edition
{
    public class CourrierDto
    {
        public ContactDocumentDto SourceMandataire { get; set; }
        public ContactDocumentDto SourceProprietaire { get; set; }
        public Visite SourceVisite { get; set; }
        public TechnicienOrganismeDocumentDto SourceTechnicienOrganisme { get; set; }
        /// <summary>
        /// An exact, case-sensitive match on "Favorable". SourceResultat must be set.
        /// </summary>
        public bool EstFavorable => this.SourceResultat.AvisOrganisme == "Favorable";
        /// <summary>
        /// Code 1 selects the owner, and any other value selects the mandataire. SourceVisite and
        /// its Meuble must be set, or this throws.
        /// </summary>
        public ContactDocumentDto InfoDemandeur => this.SourceVisite.Meuble.MeubNatureDemandeur == 1 ? this.SourceProprietaire : this.SourceMandataire;

        public string NatureDemandeur => this.SourceVisite.Meuble.MeubNatureDemandeur == 1 ? "Loueur" : "Mandataire";

        public string? EnteteLoueur {get; set;}
        public string? CorpsLoueur {get; set;} 

        // Components Loueur
        public string? RaisonSocialeLoueur => this.InfoDemandeur?.RaisonSociale;
        /// <summary>
        /// Each Loueur field is null when the chosen requester is null.
        /// </summary>
        public string? NomLoueur => this.InfoDemandeur?.Nom;
        public string? PrenomLoueur => this.InfoDemandeur?.Prenom;
        public string? CiviliteLoueur => this.InfoDemandeur?.Civilite;    
        public string? Adresse1Loueur => this.InfoDemandeur?.Adresse1;
        public string? Adresse2Loueur => this.InfoDemandeur?.Adresse2;
        public string? Adresse3Loueur => this.InfoDemandeur?.Adresse3;
        public string? CodePostalLoueur => this.InfoDemandeur?.CodePostal;
        public string? VilleLoueur => this.InfoDemandeur?.Commune;
        public string? PaysLoueur => this.InfoDemandeur?.Pays;

        // CorpCourrier


        public string? DenominationCommercialeMeuble => this.SourceVisite.Meuble?.MeubAdresse1;
        /// <summary>
        /// Null when the visit or its date is missing. Otherwise it is day/month/year, using the
        /// culture's date separator.
        /// </summary>
        public string? DateVisiteInspection => this.SourceVisite?.VisiDate?.ToString("dd/MM/yyyy");
        public string? DateEnvoi => this.SourceVisite?.VisiDateEmissionDoc?.ToString("dd/MM/yyyy");
        public string? VisiNumeroDossier => this.SourceVisite?.VisiNumeroDossier;
        public string? OrgaCommune => this.SourceTechnicienOrganisme.CommuneOrganisme;
        public string? CiviliteInspecteur => this.SourceTechnicienOrganisme.CiviliteInspecteur;
        /// <summary>
        /// The last name upper-cased with the current culture, or an empty string when it is null.
        /// </summary>
        public string? NomInspecteur => this.SourceTechnicienOrganisme.NomInspecteur?.ToUpper() ?? "";
        /// <summary>
        /// Adds a trailing space, so a missing first name still yields a single space.
        /// </summary>
        public string? PrenomInspecteur => this.SourceTechnicienOrganisme.PrenomInspecteur + " ";
        public string? SignatureInspecteur => this.SourceTechnicienOrganisme.UtilSignature;
        public string? EmailInspecteur => this.SourceTechnicienOrganisme.EmailInspecteur;
        /// <summary>
        /// Joins the opinion text and the requester's last name with no separator between them,
        /// then today's date.
        /// </summary>
        public string FileName => $"Avis{this.SourceResultat.AvisOrganisme}{this.NomLoueur}_{DateTime.Today:dd-MM-yyyy}";

        public List<CritereDto> Critere { get; set; }
        public ResultatDto SourceResultat { get; set; }
    }
}
