/*
 * Flattens one inspection visit into string properties for a control grid document. The caller
 * sets the Source* objects and the criteria list, and every other property works its value out
 * from them on each read; nothing is cached. Applicant fields go through InfoDemandeur, which
 * picks either the agent or the owner based on the unit's applicant nature. The criteria list is
 * split by chapter title into three views, and the grid type on the visit selects a label and a
 * prerequisite text. Properties that read SourceVisite, Meuble or SourceTechnicienOrganisme
 * without a null-conditional need those sources to be set first.
 */
using Jalvoto.Glam.Models.DTO.Document.Partial;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Models.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Jalvoto.Glam.Models.DTO.Edition
{
	public class GrilleControleVeloDto
	{
		public GrilleControleVeloDto()
		{
		}

		/// <summary>
		/// Backing store for Critere; it is null until assigned, and the three chapter views turn
		/// that null into empty lists.
		/// </summary>
		private List<CritereVeloDto> _Critere;

		// --- Propriétés de confort pour l'accès direct aux données sources ---
		public ContactDocumentDto SourceMandataire { get; set; }
		public ContactDocumentDto SourceProprietaire { get; set; }
		/// <summary>
		/// Needed by most visit and unit properties below; Meuble, InfoDemandeur, NatureDemandeur,
		/// Prerequis and Type read it without a null-conditional.
		/// </summary>
		public Visite SourceVisite { get; set; }
		/// <summary>
		/// Shortcut used by the location and establishment properties; the ?. on Meuble in those
		/// properties only guards a null unit, not a null visit, because this getter reads
		/// SourceVisite directly.
		/// </summary>
		public Models.Meuble Meuble => SourceVisite.Meuble;
		/// <summary>
		/// Feeds every organisation and inspector property and SignatureInspecteur, all of which
		/// read it directly, so it must be set before any of them is read.
		/// </summary>
		public TechnicienOrganismeDocumentDto SourceTechnicienOrganisme { get; set; }
		public ResultatVeloDto SourceResultat { get; set; }
		public string SignatureInspecteur => SourceTechnicienOrganisme.UtilSignature;

		// --- Propriétés de l'entité "Critère" ---

		public List<CritereVeloDto> Critere
		{
			get => _Critere;
			set
			{
				// List Equals compares references, so assigning the same instance leaves the field
				// untouched; any other list, or null, replaces it.
				if (!Equals(_Critere, value)) _Critere = value;
			}
		}
		/// <summary>
		/// Eligibility criteria: the chapter starts with "Eligibilité" (case-insensitive) and does
		/// not mention "Pré-requis". Together with the two views below, each criterion lands in
		/// exactly one view; for example, a chapter "Eligibilité - Pré-requis" goes only to
		/// CriterePrerequis. Each read builds a new list, and a null Critere yields an empty one.
		/// </summary>
		public List<CritereVeloDto> CritereEligibilite => Critere?.Where(c => c.Chapitre != null && c.Chapitre.StartsWith("Eligibilité", StringComparison.OrdinalIgnoreCase) && !c.Chapitre.Contains("Pré-requis", StringComparison.OrdinalIgnoreCase)).ToList() ?? [];
		/// <summary>
		/// Prerequisite criteria: any non-null chapter containing "Pré-requis" at any position,
		/// case-insensitive.
		/// </summary>
		public List<CritereVeloDto> CriterePrerequis => Critere?.Where(c => c.Chapitre != null && c.Chapitre.Contains("Pré-requis", StringComparison.OrdinalIgnoreCase)).ToList() ?? [];

		/// <summary>
		/// Holds zero or one element, an anonymous object whose Criteres holds the prerequisite
		/// list, so iterating over it repeats its body once when prerequisites exist and not at all
		/// otherwise. CriterePrerequis is evaluated twice here, so the list is filtered twice.
		/// </summary>
		public List<object> CriterePrerequisIf
		{
			get
			{
				if (!CriterePrerequis.Any())
				{
					return new List<object>();
				}
				return new List<object>() { new { Criteres = CriterePrerequis } };
			}
		}
		/// <summary>
		/// Remaining criteria: a null chapter, or a chapter that neither starts with "Eligibilité"
		/// nor contains "Pré-requis".
		/// </summary>
		public List<CritereVeloDto> CritereAutres => Critere?.Where(c => c.Chapitre == null || (!c.Chapitre.StartsWith("Eligibilité", StringComparison.OrdinalIgnoreCase) && !c.Chapitre.Contains("Pré-requis", StringComparison.OrdinalIgnoreCase))).ToList() ?? [];

		// --- Propriétés de l'entité "Demandeur" ---
		public ContactDocumentDto InfoDemandeur
		{
			get
			{
				// Nature 1 selects the owner; any other value, 0 included, selects the agent.
				// NatureDemandeur applies the same test, so the label and the chosen contact stay
				// in step.
				if (SourceVisite.Meuble.MeubNatureDemandeur != 1)
					return SourceMandataire;
				else
					return SourceProprietaire;
			}
		}
		/// <summary>
		/// Built from the folder number and today's local date, giving
		/// "GrilleControle_&lt;folder&gt;_dd-MM-yyyy.pdf" with the day filled in; a null folder
		/// number leaves an empty segment. Virtual, so an override replaces the whole name.
		/// </summary>
		public virtual string FileName => $"GrilleControle_{VisiNumeroDossier}_{DateTime.Today.ToString("dd-MM-yyyy")}.pdf";
		/// <summary>
		/// Same pattern with a .docx extension; overriding FileName does not change this name.
		/// </summary>
		public virtual string FileNameDocx => $"GrilleControle_{VisiNumeroDossier}_{DateTime.Today.ToString("dd-MM-yyyy")}.docx";

		public string NatureDemandeur
		{
			get
			{
				// Label that matches InfoDemandeur: 1 gives "Loueur", anything else gives
				// "Mandataire".
				if (SourceVisite.Meuble.MeubNatureDemandeur != 1)
					return "Mandataire";
				else
					return "Loueur";
			}
		}
		public string DenominationDemandeur
		{
			get
			{
				// The company name is used when non-empty, otherwise the full name; the result is
				// null when the chosen contact is null.
				if (!string.IsNullOrEmpty(InfoDemandeur?.RaisonSociale))
					return InfoDemandeur?.RaisonSociale;
				else
					return InfoDemandeur?.NomComplet;
			}
		}

		/// <summary>
		/// These pass straight through InfoDemandeur and are null when no contact is selected.
		/// </summary>
		public string NomDemandeur => InfoDemandeur?.Nom;
		public string PrenomDemandeur => InfoDemandeur?.Prenom;
		public string CiviliteDemandeur => InfoDemandeur?.Civilite;
		public string AdresseDemandeur => InfoDemandeur?.Adresse;
		public string CodePostalDemandeur => InfoDemandeur?.CodePostal;
		public string CommuneDemandeur => InfoDemandeur?.Commune;
		public string PaysDemandeur => InfoDemandeur?.Pays;
		public string TelephoneDemandeur
		{
			get
			{
				// The mobile number is preferred, and the landline is used only when the mobile is
				// null or empty; the owner and agent telephones below follow the same rule.
				if (!string.IsNullOrEmpty(InfoDemandeur?.Portable))
					return InfoDemandeur?.Portable;
				else
					return InfoDemandeur?.Telephone;
			}
		}
		public string CourrielDemandeur => InfoDemandeur?.Email;
		/// <summary>
		/// Owner fields read SourceProprietaire directly, whatever the applicant nature, and each
		/// is null while that contact is unset.
		/// </summary>
		public string NomCompletProprietaire => SourceProprietaire?.NomComplet;
		public string NomProprietaire => SourceProprietaire?.Nom;
		public string PrenomProprietaire => SourceProprietaire?.Prenom;
		public string CiviliteProprietaire => SourceProprietaire?.Civilite;
		public string AdresseProprietaire => SourceProprietaire?.Adresse;
		public string CodePostalProprietaire => SourceProprietaire?.CodePostal;
		public string CommuneProprietaire => SourceProprietaire?.Commune;
		public string PaysProprietaire => SourceProprietaire?.Pays;
		public string TelephoneProprietaire
		{
			get
			{
				if (!string.IsNullOrEmpty(SourceProprietaire?.Portable))
					return SourceProprietaire?.Portable;
				else
					return SourceProprietaire?.Telephone;
			}
		}
		public string CourrielProprietaire => SourceProprietaire?.Email;
		/// <summary>
		/// Agent fields read SourceMandataire directly, whatever the applicant nature, and each is
		/// null while that contact is unset.
		/// </summary>
		public string NomCompletMandataire => SourceMandataire?.NomComplet;
		public string NomMandataire => SourceMandataire?.Nom;
		public string PrenomMandataire => SourceMandataire?.Prenom;
		public string CiviliteMandataire => SourceMandataire?.Civilite;
		public string AdresseMandataire => SourceMandataire?.Adresse;
		public string CodePostalMandataire => SourceMandataire?.CodePostal;
		public string CommuneMandataire => SourceMandataire?.Commune;
		public string PaysMandataire => SourceMandataire?.Pays;
		public string TelephoneMandataire
		{
			get
			{
				if (!string.IsNullOrEmpty(SourceMandataire?.Portable))
					return SourceMandataire?.Portable;
				else
					return SourceMandataire?.Telephone;
			}
		}
		public string CourrielMandataire => SourceMandataire?.Email;


		// --- Propriétés de l'entité "Localisation du meuble" ---
		public string AdresseMeuble
		{
			get
			{
				if (Meuble?.MeubAdresse2 is not null)
				{
					return Meuble?.MeubAdresse2 + "\n " + Meuble?.MeubAdresse3;

				}
				return Meuble?.MeubAdresse3 ?? "";
			}
		}
		public string CodePostalMeuble => Meuble?.MeubCodePostal;
		/// <summary>
		/// The commune name comes through the unit's linked commune and is null if either the unit
		/// or the commune is missing.
		/// </summary>
		public string CommuneMeuble => Meuble?.Commune?.CommNom;
		public string TelephoneMeuble => Meuble?.MeubTelephone;

		/// <summary>
		/// The commercial name is taken from the unit's first address line.
		/// </summary>
		public string DenominationCommercialeMeuble => Meuble?.MeubAdresse1;

		// Classement et demande
		public string ClassementActuelMeuble
		{
			get
			{
				// A null or 0 current classification prints "NC", and 3 prints "3*". If
				// SourceVisite itself is null, the comparison null != 0 is true and the result is
				// just "*".
				if (SourceVisite?.VisiClassementEnCours.GetValueOrDefault() != 0)
					return SourceVisite?.VisiClassementEnCours.ToString() + "*";
				else
					return "NC";
			}
		}

		/// <summary>
		/// The requested classification and capacity get "*" and " personnes" appended, so a null
		/// visit reduces them to the bare suffix; CapaciteMeuble is the same number with no suffix.
		/// </summary>
		public string ClassementDemandeMeuble => SourceVisite?.VisiClassementDemande.ToString() + "*";
		public string CapaciteDemandeeMeuble => SourceVisite?.VisiCapaciteDemandee.ToString() + " personnes";
		public string CapaciteMeuble => SourceVisite?.VisiCapaciteDemandee.ToString();
		/// <summary>
		/// VisiteDate and DateEmissionDocument both format the document emission date, while
		/// DateVisiteInspection formats the visit date; a null date gives null.
		/// </summary>
		public string VisiteDate => SourceVisite?.VisiDateEmissionDoc?.ToString("dd/MM/yyyy");
		public string DateVisiteInspection => SourceVisite?.VisiDate?.ToString("dd/MM/yyyy");
		public string DateEmissionDocument => SourceVisite?.VisiDateEmissionDoc?.ToString("dd/MM/yyyy");

		// --- Propriétés de l'entité "Visite" ---
		public string VisiNumeroDossier => SourceVisite?.VisiNumeroDossier;

		// --- Propriétés de l'entité "Organisations inspectantes" ---
		public string NomOrganisme => SourceTechnicienOrganisme.NomOrganisme;
		public string SiretOrganisme => SourceTechnicienOrganisme.SiretOrganisme;

		/// <summary>
		/// Joins the two address lines with one space. Adresse1Organisme maps to the source's
		/// AdresseOrganisme, and Adresse2Organisme maps to its Adresse1Organisme.
		/// </summary>
		public string AdresseOrganisme => Adresse1Organisme + " " + Adresse2Organisme;

		public string Adresse1Organisme => SourceTechnicienOrganisme.AdresseOrganisme;
		public string Adresse2Organisme => SourceTechnicienOrganisme.Adresse1Organisme;

		public string CodePostalOrganisme => SourceTechnicienOrganisme.CodePostalOrganisme;
		public string CommuneOrganisme => SourceTechnicienOrganisme.CommuneOrganisme;
		public string TelephoneOrganisme => SourceTechnicienOrganisme.TelephoneOrganisme;
		public string FaxOrganisme => SourceTechnicienOrganisme.FaxOrganisme;
		public string CourrielOrganisme => SourceTechnicienOrganisme.CourrielOrganisme;
		public string SiteInternetOrganisme => SourceTechnicienOrganisme.SiteInternetOrganisme;
		public string DateAccreditationOrganisme => SourceTechnicienOrganisme.DateAccreditationOrganisme;


		// --- Propriétés de l'entité "Inspecteur" ---

		public string CiviliteInspecteur => SourceTechnicienOrganisme.CiviliteInspecteur;
		/// <summary>
		/// Upper-cased surname, then the first name, then a trailing space, giving "&lt;SURNAME&gt;
		/// &lt;first name&gt; ". ToUpper follows the current culture, and the surname must not be
		/// null.
		/// </summary>
		public string NomInspecteur => SourceTechnicienOrganisme.NomInspecteur.ToUpper() + " " + SourceTechnicienOrganisme.PrenomInspecteur + " ";
		/// <summary>
		/// Only the unit's remarks, empty when null; MeubRemarques below prefixes the establishment
		/// type and pads with spaces, where a null remark becomes an empty gap.
		/// </summary>
		public string Remarque => SourceVisite.Meuble.MeubRemarques ?? "";
		/// <summary>
		/// First and last names joined with one space; missing names leave only the space.
		/// </summary>
		public string PrenomNomRepresentant => SourceVisite.VisiPrenomRepresentant + " " + SourceVisite.VisiNomRepresentant;
		public string Qualification => SourceVisite.VisiQualification;
		/// <summary>
		/// Itinerary, coordinate and remark fields read Meuble without a null-conditional, so the
		/// visit and its unit must both be present.
		/// </summary>
		public string MeubDetailItineraireProximite => this.Meuble.MeubDetailItineraireProximite;
		public string MeubNomItineraireProximite => this.Meuble.MeubNomItineraireProximite;
		public string MeubRemarques => TypeEtablissement + " " + this.Meuble.MeubRemarques + " ";
		public string TypeEtablissement
		{
			get
			{
				// Only three unit types have a label; any other value gives an empty string.
				if (this.Meuble.MeubTypeMeuble == eTypeMeuble.MeubleTourisme)
					return "Meublés de tourisme";
				else if (this.Meuble.MeubTypeMeuble == eTypeMeuble.ChambreHote)
					return "Chambre d'hôtes";
				else if (this.Meuble.MeubTypeMeuble == eTypeMeuble.Autre)
					return "Autres structures";
				else
					return "";
			}
		}
		public string MeubLatitude => this.Meuble.MeubLatitude;
		public string MeubLongitude => this.Meuble.MeubLongitude;

		public string VisiEnqueteurs => SourceVisite.VisiEnqueteurs;

		public string Prerequis
		{
			get
			{
				// Per-grid prerequisite texts, where the \r\n sequences are line breaks carried
				// into the rendered text. Eleven grids have a text; GrilleAccueilVeloLoueurs,
				// GrilleAccueilVeloOfficeDeTourisme and GrilleAccueilVeloActivitesDeLoisirs
				// without the 2025 suffix fall through to the empty string.
				if (this.SourceVisite.VisiGrille == eGrilleVisite.GrilleAccueilVeloHebergements)
					return "La marque Accueil Vélo est attribuée aux hébergements touristiques classés selon les normes nationales propres à chaque catégorie. Pour les types d'hébergements ne disposant pas d'un classement réglementaire, l'établissement candidat à la marque Accueil Vélo doit être labellisé (selon les chartes de qualité référencées par le référent qualité comme Chambre d’Hôtes Référence ou Qualité Tourisme).";

				if (this.SourceVisite.VisiGrille == eGrilleVisite.GrilleAccueilVeloSitesTouristiques)
					return "Le site propose un accueil physique. Le site touristique doit être ouvert au minimum 45 jours en juillet et août";

				if (this.SourceVisite.VisiGrille == eGrilleVisite.GrilleAccueilVeloRestaurants)
					return "Le référent qualité peut restreindre l’usage de la marque « Accueil Vélo » à des établissements sélectionnés en fonction de labels, chartes de qualité, réseaux… Il pourra également décider d’en restreindre le champ à des restaurants obéissant à des démarches régionales spécifiques, comme celles visant à favoriser les circuits - courts et les produits frais et bio";

				if (this.SourceVisite.VisiGrille == eGrilleVisite.GrilleAccueilVeloReparateurs)
					return "Qualification professionnelle obligatoire. Possibilité d’accepter les réparateurs avec expérience s’il s’engage à suivre une formation de 1 à 3 jours";

				if (this.SourceVisite.VisiGrille == eGrilleVisite.GrilleAccueilVeloActivitesDeLoisirs2025)
					return "Le prestataire doit valider les critères d'éligibilité, les critères socles ainsi que les critères thématiques.\r\n \"Les activités éligibles sont les activités à caractère culturel, récréatif ou sportif.\r\nLes ports et haltes fluviales n’entrent pas dans cette catégorie, ni dans la nomenclature des lieux de visite établie à l’échelle nationale. En revanche, les différents services proposés par ces haltes ou ces ports, s’ils répondent au référentiel, peuvent être labellisés chacun dans sa catégorie : location de vélo, restauration, activité de loisir …\r\nAccueil Vélo portant des valeurs fortes liées au slow tourisme et privilégiant un mode de découverte doux des territoires, il n’est pas cohérent de labelliser des activités de loisirs fortement carbonées telles que les activités de karting, moto-cross, buggy…\"\r\n";

				if (this.SourceVisite.VisiGrille == eGrilleVisite.GrilleAccueilVeloOfficeDeTourisme2025)
					return "Le prestataire doit valider les critères d'éligibilité, les critères socles ainsi que les critères thématiques.";

				if (this.SourceVisite.VisiGrille == eGrilleVisite.GrilleAccueilVeloSitesTouristiques2025)
					return "Le prestataire doit valider les critères d'éligibilité, les critères socles ainsi que les critères thématiques.\r\nSont éligibles à la labellisation : les monuments civils et religieux, les musées, les villes et villages, les sites et curiosités naturelles.\r\n";

				if (this.SourceVisite.VisiGrille == eGrilleVisite.GrilleAccueilVeloRestaurants2025)
					return "Le prestataire doit valider les critères d'éligibilité, les critères socles ainsi que les critères thématiques.\r\nSont éligibles à la marque Accueil Vélo les établissements suivants qui respectent les critères socles :\r\n• Les établissements permanents : restaurants, brasseries...\r\n• Les établissements saisonniers/mobiles : guinguettes, food trucks, à conditions que l’information sur leur amplitude horaire et saisonnière soit explicite sur leur communication.\r\n• Les lieux hybrides proposant de la petite restauration sous forme de paniers, bocaux, snacking : épiceries, magasins de producteurs, tiers-lieux, boulangeries,... \r\nLa labellisation des établissements de chaînes de restaurations nationales et internationales n’est pas possible, ces établissements ne respectant pas le critère d’accueil spécifique des clientèles vélo.\"\r\n";

				if (this.SourceVisite.VisiGrille == eGrilleVisite.GrilleAccueilVeloReparateurs2025)
					return "Le prestataire doit valider les critères d'éligibilité, les critères socles ainsi que les critères thématiques. Le critère thématique optionnel, est un bonus\r\nRien n’interdit de labelliser un atelier vélo de décathlon s’il répond aux critères thématiques ainsi qu’à l’ensemble des critères socles. Néanmoins, compte-tenu de l’importance de cette enseigne, si une telle demande se présentait, merci de contacter les copropriétaires de la marque pour qu’une démarche de cadrage nationale puisse être envisagée.\r\n";

				if (this.SourceVisite.VisiGrille == eGrilleVisite.GrilleAccueilVeloHebergements2025)
					return "Le prestataire doit valider les critères d'éligibilité, les critères socles ainsi que les critères thématiques. Le critère thématique optionnel, est un bonus\r\nNe sont pas éligibles les vans et les camping-cars qui sont des moyens de transport et non des hébergements ainsi que les hébergements non-marchands.\r\n";

				if (this.SourceVisite.VisiGrille == eGrilleVisite.GrilleAccueilVeloLoueurs2025)
					return "Le prestataire doit valider les critères d'éligibilité, les critères socles ainsi que les critères thématiques. Le critère thématique optionnel, est un bonus\r\nLes services de self location type box à vélo sont exclus du label, car ils ne répondent pas au critère socle d’Accueil.\r\n";

				return "";
			}
		}
		public string Type
		{
			get
			{
				// Grid label: the plain and 2025 variants of each kind map to the same lowercase
				// word, and any grid not listed returns an empty string.
				if (this.SourceVisite.VisiGrille == eGrilleVisite.GrilleAccueilVeloHebergements)
					return "hébergements touristiques";
				if (this.SourceVisite.VisiGrille == eGrilleVisite.GrilleAccueilVeloSitesTouristiques)
					return "sites";
				if (this.SourceVisite.VisiGrille == eGrilleVisite.GrilleAccueilVeloRestaurants)
					return "restaurants";
				if (this.SourceVisite.VisiGrille == eGrilleVisite.GrilleAccueilVeloReparateurs)
					return "reparateurs";
				if (this.SourceVisite.VisiGrille == eGrilleVisite.GrilleAccueilVeloLoueurs)
					return "loueurs";
				if (this.SourceVisite.VisiGrille == eGrilleVisite.GrilleAccueilVeloOfficeDeTourisme)
					return "offices de tourisme";
				if (this.SourceVisite.VisiGrille == eGrilleVisite.GrilleAccueilVeloHebergements2025)
					return "hébergements touristiques";
				if (this.SourceVisite.VisiGrille == eGrilleVisite.GrilleAccueilVeloSitesTouristiques2025)
					return "sites";
				if (this.SourceVisite.VisiGrille == eGrilleVisite.GrilleAccueilVeloRestaurants2025)
					return "restaurants";
				if (this.SourceVisite.VisiGrille == eGrilleVisite.GrilleAccueilVeloReparateurs2025)
					return "reparateurs";
				if (this.SourceVisite.VisiGrille == eGrilleVisite.GrilleAccueilVeloLoueurs2025)
					return "loueurs";
				if (this.SourceVisite.VisiGrille == eGrilleVisite.GrilleAccueilVeloOfficeDeTourisme2025)
					return "offices de tourisme";
				if (this.SourceVisite.VisiGrille == eGrilleVisite.GrilleAccueilVeloActivitesDeLoisirs)
					return "activités de loisirs";
				if (this.SourceVisite.VisiGrille == eGrilleVisite.GrilleAccueilVeloActivitesDeLoisirs2025)
					return "activités de loisirs";
				return "";
			}
		}
	}

}
