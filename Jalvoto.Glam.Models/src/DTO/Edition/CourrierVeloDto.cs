/*
 * Turns a visit, its furnished-unit record, two contacts and an inspector and organisation record
 * into read-only properties that are recomputed on every read. It also holds a file name and the
 * criteria and result objects that the caller sets. Several getters read SourceVisite with its
 * Meuble, and SourceTechnicienOrganisme, without null checks, so these must be set first.
 */
using Jalvoto.Glam.Models.DTO.Document.Partial;
using System;
using System.Collections.Generic;

namespace Jalvoto.Glam.Models.DTO.Edition
{
    public class CourrierVeloDto
    {
        public ContactDocumentDto SourceMandataire { get; set; }
        public ContactDocumentDto SourceProprietaire { get; set; }
        public Visite SourceVisite { get; set; }
        public TechnicienOrganismeDocumentDto SourceTechnicienOrganisme { get; set; }

        /// <summary>
        /// Constant: always returns true, whatever the source data.
        /// </summary>
        public bool EstFavorable => true;

        /// <summary>
        /// A MeubNatureDemandeur equal to 1 selects the owner contact, which NatureDemandeur labels
        /// "Loueur". Any other value selects the agent. Every ...Loueur property reads through this
        /// choice and is null when the chosen contact is unset.
        /// </summary>
        public ContactDocumentDto InfoDemandeur => (SourceVisite.Meuble.MeubNatureDemandeur != 1) ? SourceMandataire : SourceProprietaire;

        public string NatureDemandeur => (SourceVisite.Meuble.MeubNatureDemandeur != 1) ? "Mandataire" : "Loueur";

        public string EnteteLoueur { get; set; }
        public string CorpsLoueur { get; set; }


        public string RaisonSocialeLoueur => InfoDemandeur?.RaisonSociale;

        public string NomLoueur => InfoDemandeur?.Nom;
        public string PrenomLoueur => InfoDemandeur?.Prenom;
        public string CiviliteLoueur => InfoDemandeur?.Civilite;
        public string Adresse1Loueur => InfoDemandeur?.Adresse1;
        public string Adresse2Loueur => InfoDemandeur?.Adresse2;
        public string Adresse3Loueur => InfoDemandeur?.Adresse3;
        public string CodePostalLoueur => InfoDemandeur?.CodePostal;
        public string VilleLoueur => InfoDemandeur?.Commune;
        public string PaysLoueur => InfoDemandeur?.Pays;

        public string DenominationCommercialeMeuble => SourceVisite.Meuble?.MeubAdresse1;

        /// <summary>
        /// The "/" in these formats is the current culture's date separator, so the output can
        /// differ between cultures.
        /// </summary>
        public string DateVisiteInspection => SourceVisite?.VisiDate?.ToString("dd/MM/yyyy");

        public string DateEnvoi => this.SourceVisite?.VisiDateEmissionDoc?.ToString("dd/MM/yyyy");

        public string VisiNumeroDossier => SourceVisite?.VisiNumeroDossier;

        public string OrgaCommune => SourceTechnicienOrganisme.CommuneOrganisme;

        public string CiviliteInspecteur => SourceTechnicienOrganisme.CiviliteInspecteur;
        /// <summary>
        /// A null surname gives an empty string. PrenomInspecteur always gets a trailing space, so
        /// a null given name gives " ".
        /// </summary>
        public string NomInspecteur => SourceTechnicienOrganisme.NomInspecteur?.ToUpper() ?? "";
        public string PrenomInspecteur => SourceTechnicienOrganisme.PrenomInspecteur + " ";
        public string SignatureInspecteur => SourceTechnicienOrganisme.UtilSignature;
        public string EmailInspecteur => SourceTechnicienOrganisme.EmailInspecteur;

        public string FileName
        {
            get
            {
                // "Avis" is followed directly by the name, then an underscore and today's local
                // date as dd-MM-yyyy. No extension is added, and a null name gives "Avis_" plus
                // the date.
                return $"Avis{NomLoueur}_{DateTime.Today.ToString("dd-MM-yyyy")}";
            }
        }
        public List<CritereVeloDto> Critere { get; set; }
        public ResultatVeloDto SourceResultat { get; set; }
    }

   
}
