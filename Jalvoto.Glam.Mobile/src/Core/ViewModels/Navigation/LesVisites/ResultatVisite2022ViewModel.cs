/*
 * Builds the state behind a visit result screen for a classement visit, using the CMoteur2022
 * engine. The constructor picks the API or the local managers and runs the model setup steps. It
 * then starts InitDonneesAsync through SafeExecuteAsync. That method links the reflected criterion
 * properties C001–C133 and the question properties to the engine definitions, gives each criterion
 * its default status for the requested category, and then lays the visit's saved pieces, criterion
 * statuses and answers over those defaults. Equipment and service criteria are grouped into
 * chapters by LoadChapitre. Order matters: Categorie must be set before InitCriteres, and chapters
 * must exist before each piece loads its criteria.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Mobile.Core.Attributes;
using Jalvoto.Glam.Mobile.Core.Helpers;
using Jalvoto.Glam.Mobile.Core.Services.Manager;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Jalvoto.Glam.Moteur;
using Jalvoto.Glam.Moteur.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Microsoft.Maui.Graphics;
using Microsoft.Extensions.Logging;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesVisites
{
	[Navigation("Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.LaVisite2022View")]
	public partial class ResultatVisite2022ViewModel
	: BaseViewModel<Visite>, IResultat
	{
		#region attributs
		#region champ _LaVisite
		/// <summary>
		/// Visit exposed through LaVisite; the engine constructor fills it from the same
		/// VisiteMoteur that it keeps in _VisiteMoteur.
		/// </summary>
		Visite _LaVisite;
		#endregion
		#region champ _categorie
		/// <summary>
		/// Requested classement category read by Categorie and used to index each criterion's
		/// StatutParCategorie; it stays 0 until InitDonneesAsync sets it, with 1 when the visit has
		/// none.
		/// </summary>
		int _categorie;
		#endregion
		#region champ _version
		/// <summary>
		/// Visit version from VisiVersion, 1 when the visit has none.
		/// </summary>
		int _version;
		#endregion
		/// <summary>
		/// Both start as API managers and are replaced by the local ones in the engine constructor
		/// when ApplicationViewModel.Instance.IsLocal is true.
		/// </summary>
		readonly IVisiteManager VisiteManager;
		readonly IMeubleManager MeubleManager;

		#region champ _NbPointsOptionnels
		int _NbPointsOptionnels;
		#endregion
		#region champ _NbPointsObligatoires
		int _NbPointsObligatoires;
		#endregion
		#region champ _NbPointsObligatoiresPossibles
		int _NbPointsObligatoiresPossibles;
		#endregion
		#region champ _NbPointsOptionnelsPossibles
		int _NbPointsOptionnelsPossibles;
		#endregion
		#region champ _pieces
		List<IPiece> _pieces;
		#endregion
		#region champ _IsSuiviAdminVisible
		bool _IsSuiviAdminVisible;
		#endregion
		#region champ _versions
		ObservableCollection<ElementListeVersionViewModel> _versions;
		#endregion
		#region champ _IsGeneraliteVisible
		bool _IsGeneraliteVisible;
		#endregion
		#region champ _IsLesPiecesVisible
		bool _IsLesPiecesVisible;
		#endregion
		#region champ _IsLesEquipementsVisible
		bool _IsLesEquipementsVisible;
		#endregion
		#region champ _IsLesServicesVisible
		bool _IsLesServicesVisible;
		#endregion
		#region champ _IsGrilleDeControleVisible
		bool _IsGrilleDeControleVisible;
		#endregion
		#region champ _IsResultatVisible
		bool _IsResultatVisible;
		#endregion
		#region champ _IsSaisieCommentaireVisible
		bool _IsSaisieCommentaireVisible;
		#endregion

		#region champ _ListeQuestionsCriteres
		List<QuestionOuiNonViewModel> _ListeQuestionsCriteres;
		#endregion

		#region champ _SurfaceMeuble
		Nullable<Double> _SurfaceMeuble;
		#endregion
		#region champ _SurfaceReferenceAvecTolerance10
		Nullable<Double> _SurfaceReferenceAvecTolerance10;
		#endregion
		#region champ _SurfaceHabitable
		Nullable<Double> _SurfaceHabitable;
		#endregion
		#region champ _ListeChapitresEquipements
		List<ChapitreViewModel> _ListeChapitresEquipements;
		#endregion

		#region article Meuble
		#region champ _Meuble
		Meuble _Meuble;
		#endregion
		#endregion
		#region article Commune
		#region champ _Commune
		CInfoCommune _Commune;
		#endregion
		#endregion
		#region article Généralités
		#region Generalités_Etages
		#region champ _Generalites_ListeEtages
		List<Generalite_ElementComboBoxEtages> _Generalites_ListeEtages;
		#endregion
		#endregion
		#endregion
		#region article Grille de contrôle
		#region GrilleDeControle_StatutSélectionné
		#region champ _GrilleDeControle_LesStatuts
		List<GrilleDeControle_ElementComboBoxStatutCritere> _GrilleDeControle_LesStatuts;
		#endregion
		#region champ _GrilleDeControle_StatutSelectionne
		GrilleDeControle_ElementComboBoxStatutCritere _GrilleDeControle_StatutSelectionne;
		#endregion
		#endregion
		#region GrilleDeControle_RéponseSélectionnée
		#region champ _GrilleDeControle_LesReponses
		List<GrilleDeControle_ElementComboBoxResponse> _GrilleDeControle_LesReponses;
		#endregion
		#region champ _GrilleDeControle_ReponseSelectionnee
		GrilleDeControle_ElementComboBoxResponse _GrilleDeControle_ReponseSelectionnee;
		#endregion
		#endregion
		#region champ _GrilleDeControle_LesCriteres
		private ObservableCollection<IInfoCritere> _GrilleDeControle_LesCriteres;
		#endregion
		#endregion

		#region article Résultat
		#region champ _CurrentCritereViewModel
		CritereViewModel _CurrentCritereViewModel;
		#endregion
		#endregion

		#region champ _TexteCommentaire
		string _TexteCommentaire;
		#endregion
		#region champ _TexteCommentaireVisible
		bool _TexteCommentaireVisible;
		#endregion
		#region champ _TexteAideVisible
		bool _TexteAideVisible;
		#endregion
		#region champ _InfoCritere0Visible
		bool _InfoCritere0Visible;
		#endregion
		#region champ _CriteresSurface0
		ObservableCollection<CritereViewModel> _CriteresSurface0;
		#endregion
		#region champ _currentSortColumn
		private string _currentSortColumn;
		#endregion
		#region champs de tri
		/// <summary>
		/// Sort direction flags, one per sortable column, each starting ascending.
		/// </summary>
		private bool _isNumeroSortAscending = true;
		private bool _isIntituleSortAscending = true;
		private bool _isStatutSortAscending = true;
		private bool _isPointsCriteresSortAscending = true;
		private bool _isPointsAcquisSortAscending = true;
		private bool _isValidationSortAscending = true;
		private bool _isCommentaireSortAscending = true;
		private bool _isAutresObservationsSortAscending = true;
		#endregion
		#region champ _PieceSelectionnee
		PieceViewModel _PieceSelectionnee;
		#endregion
		#region champ _Resultat
		DonneeResultat _Resultat;
		#endregion

		#region article Services
		#region champ _ListeChapitresServices
		List<ChapitreViewModel> _ListeChapitresServices;
		#endregion
		#endregion

		#region article Suivi administratif
		#region SuiviAdmin_Technicien
		#region champ _ListeTechniciens
		List<ComboBoxHelper.ElementListeTechnicien> _SuiviAdmin_ListeTechniciens;
		#endregion
		#region champ _SuiviAdmin_TechnicienSelectionne
		ComboBoxHelper.ElementListeTechnicien _SuiviAdmin_TechnicienSelectionne;
		#endregion
		#endregion
		#region SuiviAdmin_Classement
		#region champ _SuiviAdmin_LesClassements
		List<SuiviAdmin_ElementComboBoxLesClassements> _SuiviAdmin_LesClassements;
		#endregion
		#region champ _SuiviAdmin_ClassementEnCoursSelectionne
		SuiviAdmin_ElementComboBoxLesClassements _SuiviAdmin_ClassementEnCoursSelectionne;
		#endregion
		#region champ _SuiviAdmin_ClassementDemandeSelectionne
		SuiviAdmin_ElementComboBoxLesClassements _SuiviAdmin_ClassementDemandeSelectionne;
		#endregion
		#endregion
		#endregion
		#endregion

		#region constructeurs
		/// <summary>
		/// Only creates the API managers; none of the criteria, questions or pieces are set up on
		/// this path.
		/// </summary>
		public ResultatVisite2022ViewModel()
		{
			VisiteManager = new ApiVisiteManager();
			MeubleManager = new ApiMeubleManager();
		}

		/// <summary>
		/// Builds the whole view model from an engine visit; the setup steps run in the order
		/// shown, and data loading then continues asynchronously.
		/// </summary>
		public ResultatVisite2022ViewModel(VisiteMoteur visiteMoteur)
		{
			LaVisite = visiteMoteur;

			VisiteManager = new ApiVisiteManager();
			MeubleManager = new ApiMeubleManager();

			// The same flag read by IsNotLocal picks local storage over the API for both managers.
			if (ApplicationViewModel.Instance.IsLocal)
			{
				VisiteManager = new LocalVisiteManager();
				MeubleManager = new LocalMeubleManager();
			}
			_VisiteMoteur = visiteMoteur;
			// Tab names handed to InitOnglets.
			List<String> lNoms = new() { "Surfaces", "Critères N/A" };

			InitPartieViewModel();
			InitCritereModel();
			InitQuestionModel();
			InitOnglets(lNoms);
			// The task is discarded, so the constructor can return before InitDonneesAsync
			// completes; that method clears IsMajEnCours again when it finishes.
			_ = SafeExecuteAsync(InitDonneesAsync, nameof(InitDonneesAsync));
			IsMajEnCours = false;
		}
		#endregion

		private async Task LoadVisiteAsync()
		{
			await VisiteManager.GetVisite(new Guid("48eeaea3-b8e9-4c03-5197-08db93235a81"));
		}

		/// <summary>
		/// Loads the saved visit in a fixed order. The dictionaries are reset first. Default
		/// criteria, questions and the capacity label come next. Then the real pieces are created,
		/// saved criterion data is applied, equipment and service chapters are built, each piece
		/// loads its criteria, capacity-driven criteria and versions are refreshed, and the result
		/// is recomputed last.
		/// </summary>
		async Task InitDonneesAsync()
		{
			Meuble = ((Visite)_VisiteMoteur).Meuble;
			_visiteViewModel = new VisiteViewModel(_VisiteMoteur, this);
			// Must be set before InitCriteres, which reads Categorie to choose each default
			// status; a null requested category falls back to 1.
			_categorie = ((Visite)_VisiteMoteur).VisiClassementDemande ?? 1;
			_version = ((Visite)_VisiteMoteur).VisiVersion ?? 1;

			#region Critères / Questions

			Criteres = [];
			Questions = [];

			_pieces = [];

			InitCriteres();
			InitQuestions();
			InitLibellesSuivantCapacite();
			#endregion

			#region Pièces
			_pieces = [];
			// Only pieces with Id 0 or more become PieceViewModels; Id -1 is the value used below
			// for the helper pieces that only hold chapter lists.
			foreach (Moteur.XML.VisiteDonneesPiece p in _VisiteMoteur.Donnees.Pieces.Pieces.Where(x => x.Id >= 0))
			{
				PieceViewModel lPVM = new PieceViewModel(p.Id, this);
				lPVM.Type = p.Type;
				lPVM.Surface = p.Surface;
				lPVM.Nom = p.Nom;
				lPVM.EstHabitable = p.Habitable;
				lPVM.NbCouchages = p.NbCouchages;
				// Each piece takes the screen's EstModifiable value at creation time.
				lPVM.EstModifiable = EstModifiable;
				_pieces.Add(lPVM);
				// Pieces are written to _pieces directly, so the Pieces setter and its change
				// notice are bypassed during loading.
				NotifierChangementPiece(lPVM);
			}
			#endregion

			#region Lecture fichier Visite
			// Runs after InitCriteres, so each criterion already holds its category default status
			// before the saved values are applied.
			_VisiteMoteur.Donnees.Criteres.Critere.ForEach(x =>
			{

				IInfoCritere lInfoCritere = GetInfoCritere(x.Id);

				// A saved status of NonRenseigne keeps the default status from InitCriteres; any
				// other saved status replaces it.
				lInfoCritere.Statut = x.Statut != eStatutCritere.NonRenseigne
				? x.Statut : lInfoCritere.Statut;
				lInfoCritere.Commentaire = x.Commentaire;
				lInfoCritere.AutresObservations = x.AutresObservations;
				// NonApplicable wipes the value and forces Resultat to false: a saved criterion
				// with status NonApplicable, Valeur "12" and Resultat true ends with
				// ValeurAsString "" and Resultat false.
				lInfoCritere.ValeurAsString = x.Statut == eStatutCritere.NonApplicable
				? "" : x.Valeur;
				lInfoCritere.Resultat =
				x.Statut != eStatutCritere.NonApplicable && x.Resultat;
				// Both change hooks are raised by hand because the values were just set in bulk.
				lInfoCritere.OnValeurChanged();
				lInfoCritere.OnSousValeurChanged();
			});
			#endregion

			// Throwaway pieces with Id -1, never added to _pieces, used only to collect the
			// equipment and service chapter lists that LoadChapitre writes into them.
			PieceViewModel pvm = new PieceViewModel(-1, this);
			PieceViewModel pvm1 = new PieceViewModel(-1, this);

			LoadChapitre(GetCriteresEquipements(), pvm);
			LoadChapitre(GetCriteresServices(), pvm1);

			// Copies the chapter collections into plain lists for the equipment and service tabs.
			ListeChapitresEquipements = [.. pvm.ListeChapitres];
			ListeChapitresServices = [.. pvm1.ListeChapitres];

			// Happens after the chapters are built and the saved criteria are applied, so each
			// piece loads criteria that already carry their saved state.
			foreach (IPiece piece in _pieces)
			{
				((PieceViewModel)piece).LoadCriteres();
			}
			// Null-conditional, so a missing capacity question passes null rather than throwing.
			MiseAJourCriteresCapacite(QGen_Capacites?.Resultat);
			await InitVersions();

			ActualiserResultat();
			IsMajEnCours = false;
		}

		/// <summary>
		/// Links criteria 1 to 133 to their engine definitions through reflection and sets each
		/// one's status for the current Categorie; C000 and C00A to C00E fall outside the loop.
		/// </summary>
		void InitCriteres()
		{
			List<Critere> DefCriteres = CMoteur2022.Instance.Criteres.ToList();
			// Takes every public property whose name starts with "C", such as Categorie, alongside
			// the numbered ones; the suffix match below tells them apart.
			List<PropertyInfo> lProprietesCriteres = [.. GetType().GetProperties().Where(pi => pi.Name.StartsWith("C"))];

			for (int i = 1; i <= 133; i++)
			{
				// Matches the three-digit suffix, e.g. i = 25 gives "025" and picks C025. First
				// throws when no name matches, and the result is used at once, so each C001–C133
				// must already hold an instance.
				IInfoCritere lCInfoCritere2022 = (IInfoCritere)lProprietesCriteres.First(x => x.Name.EndsWith(i.ToString("000"))).GetValue(this);
				// A definition with Numero i must exist in the engine, since the next line reads
				// its StatutParCategorie without a null check.
				lCInfoCritere2022.Critere = DefCriteres.FirstOrDefault(x => x.Numero == i);
				// Default status for the requested category, e.g. Categorie 3 reads
				// StatutParCategorie[3].
				eStatutCritere lStatut = lCInfoCritere2022.Critere.StatutParCategorie[Categorie];
				lCInfoCritere2022.Statut = lStatut;
				SetInfoCritere(i, lCInfoCritere2022);
			}
		}

		/// <summary>
		/// Registers question view models in three passes: reflected properties named after
		/// eQuestion values 1 to 18, then the entries of ListeQuestionsCriteres by their Type, then
		/// the saved answers from the visit file.
		/// </summary>
		void InitQuestions()
		{
			List<PropertyInfo> lProprietesQuestions = GetType().GetProperties().Where(pi => pi.Name.StartsWith("Q")).ToList();

			for (int i = 1; i <= 18; i++)
			{
				eQuestion _q = (eQuestion)i;
				// Enum.TryParse succeeds only for property names that are eQuestion names; when no
				// property matches, that value is skipped by the null check.
				IInfoQuestion lInfoQuestion = (IInfoQuestion)lProprietesQuestions.FirstOrDefault(pi => Enum.TryParse(pi.Name, out eQuestion pq) && pq == _q)?.GetValue(this);

				if (lInfoQuestion != null)
				{
					SetInfoQuestion((eQuestion)i, lInfoQuestion);
				}
			}

			// Registered after the reflected questions, using each entry's own Type as key.
			ListeQuestionsCriteres.ForEach(lqc =>
			{
				SetInfoQuestion(lqc.Type, lqc);
			});

			_VisiteMoteur.Donnees.Questions.Question.ForEach(x =>
			{
				IInfoQuestion lQuestion = GetInfoQuestion(x.Id);
				// Saved answers whose Id has no registered question are ignored.
				if (lQuestion != null)
				{
					lQuestion.ResultatAsString = x.Resultat;
				}
			});
		}

		/// <summary>
		/// Returns the criteria whose numbers the engine lists as equipments; GetCriteres gets null
		/// as its first argument and the number array copied into a new collection.
		/// </summary>
		public IEnumerable<IInfoCritere> GetCriteresEquipements()
		{
			int[] CriteresEquipements = CMoteur2022.Instance.GetCriteresEquipements();
			return GetCriteres(null, [.. CriteresEquipements]);
		}

		public IEnumerable<IInfoCritere> GetCriteresServices()
		{
			int[] CriteresServices = CMoteur2022.Instance.GetCriteresServices();

			return GetCriteres(null, [.. CriteresServices]);
		}

		public void InitPartieViewModel()
		{
			IsSuiviAdminVisible = true;
		}

		/// <summary>
		/// Builds one ChapitreViewModel per distinct (Chapitre, NumeroChapitre) pair, in the order
		/// those pairs first appear, fills each with the criteria of that chapter number, and
		/// stores the result on the piece. The piece must be a PieceViewModel, because the final
		/// assignment goes through the cast reference.
		/// </summary>
		public void LoadChapitre(IEnumerable<IInfoCritere> criteres, IPiece piece)
		{
			List<ChapitreViewModel> listeChapitres = new();
			PieceViewModel pieceVM = piece as PieceViewModel;

			criteres
				.Select(x => new { x.Critere.Chapitre, x.Critere.NumeroChapitre })
				.Distinct()
				.ToList()
				.ForEach(x =>
				{
					listeChapitres.Add(new ChapitreViewModel(pieceVM, this) { Libelle = x.Chapitre, NumeroChapitre = x.NumeroChapitre });
				});

			listeChapitres.ForEach(x =>
			{
				x.ListeCriteres = new List<CritereViewModel>();
				// Criteria are matched to a chapter by NumeroChapitre alone, so the chapter name
				// plays no part in this step.
				foreach (IInfoCritere c in criteres.Where(c => c.Critere.NumeroChapitre == x.NumeroChapitre))
				{
					// An IInfoCritere that is not a CritereViewModel is added as null by the as
					// cast.
					x.ListeCriteres.Add(c as CritereViewModel);
				}
			});

			pieceVM.ListeChapitres = new ObservableCollection<ChapitreViewModel>(listeChapitres);
		}

		#region Propriétés Critères
		public CritereSurface0ViewModel C000 { get; set; }
		public CritereOuiNonViewModel C00A { get; set; }
		public CritereOuiNonViewModel C00B { get; set; }
		public CritereOuiNonViewModel C00C { get; set; }
		public CritereOuiNonViewModel C00D { get; set; }
		public CritereOuiNonViewModel C00E { get; set; }
		#region C001
		public CritereSurfaceViewModel C001 { get; set; }
		#endregion
		#region C002
		public CritereSurfaceViewModel C002 { get; set; }
		#endregion
		#region C003
		public CritereCommunOuiNonViewModel C003 { get; set; }
		#endregion
		#region C004
		public CritereCommunOuiNonViewModel C004 { get; set; }
		#endregion
		#region C005
		public CritereOuiNonViewModel C005 { get; set; }
		#endregion
		#region C006
		public CritereOuiNonViewModel C006 { get; set; }
		#endregion
		#region C007
		public CritereOuiNonViewModel C007 { get; set; }
		#endregion
		#region C008
		public CritereOuiNonViewModel C008 { get; set; }
		#endregion
		#region C009
		public CritereOuiNonViewModel C009 { get; set; }
		#endregion
		#region C010
		public CritereOuiNonViewModel C010 { get; set; }
		#endregion
		#region C011
		public CritereOuiNonViewModel C011 { get; set; }
		#endregion
		#region C012
		public CritereOuiNonViewModel C012 { get; set; }
		#endregion
		#region C013
		public CritereOuiNonViewModel C013 { get; set; }
		#endregion
		#region C014
		public CritereCommunOuiNonViewModel C014 { get; set; }
		#endregion
		#region C015
		public CritereCommunOuiNonViewModel C015 { get; set; }
		#endregion
		#region C016
		public CritereCommunOuiNonViewModel C016 { get; set; }
		#endregion
		#region C017
		public CritereOuiNonViewModel C017 { get; set; }
		#endregion
		#region C018
		public CritereOuiNonViewModel C018 { get; set; }
		#endregion
		#region C019
		public CritereOuiNonViewModel C019 { get; set; }
		#endregion
		#region C020
		public CritereOuiNonViewModel C020 { get; set; }
		#endregion
		#region C021
		public CritereCompositeOuiNonViewModel C021 { get; set; }
		#endregion
		#region C022
		public CritereOuiNonViewModel C022 { get; set; }
		#endregion
		#region C023
		public CritereCommunOuiNonViewModel C023 { get; set; }
		#endregion
		#region C024
		public CritereCommunOuiNonViewModel C024 { get; set; }
		#endregion
		#region C025
		public CritereCommunOuiNonViewModel C025 { get; set; }
		#endregion
		#region C026
		public CritereCommunOuiNonViewModel C026 { get; set; }
		#endregion
		#region C027
		public CritereOuiNonViewModel C027 { get; set; }
		#endregion
		#region C028
		public CritereCommunOuiNonViewModel C028 { get; set; }
		#endregion
		#region C029
		public CritereCommunOuiNonViewModel C029 { get; set; }
		#endregion
		#region C030
		public CritereCommunOuiNonViewModel C030 { get; set; }
		#endregion
		#region C031
		public CritereCommunOuiNonViewModel C031 { get; set; }
		#endregion
		#region C032
		public CritereCommunOuiNonViewModel C032 { get; set; }
		#endregion
		#region C033
		public CritereCommunOuiNonViewModel C033 { get; set; }
		#endregion
		#region C034
		public CritereCommunOuiNonViewModel C034 { get; set; }
		#endregion
		#region C035
		public CritereCommunOuiNonViewModel C035 { get; set; }
		#endregion
		#region C036
		public CritereCommunOuiNonViewModel C036 { get; set; }
		#endregion
		#region C037
		public CritereOuiNonViewModel C037 { get; set; }
		#endregion
		#region C038
		public CritereOuiNonViewModel C038 { get; set; }
		#endregion
		#region C039
		public CritereCompositeOuiNonViewModel C039 { get; set; }
		#endregion
		#region C040
		public CritereCommunOuiNonViewModel C040 { get; set; }
		#endregion
		#region C041
		public CritereCommunOuiNonViewModel C041 { get; set; }
		#endregion
		#region C042
		public CritereCommunOuiNonViewModel C042 { get; set; }
		#endregion
		#region C043
		public CritereOuiNonViewModel C043 { get; set; }
		#endregion
		#region C044
		public CritereCompositeOuiNonViewModel C044 { get; set; }
		#endregion
		#region C045
		public CritereCommunOuiNonViewModel C045 { get; set; }
		#endregion
		#region C046
		public CritereCommunOuiNonViewModel C046 { get; set; }
		#endregion
		#region C047
		public CritereCommunOuiNonViewModel C047 { get; set; }
		#endregion
		#region C048
		public CritereCommunOuiNonViewModel C048 { get; set; }
		#endregion
		#region C049
		public CritereCommunOuiNonViewModel C049 { get; set; }
		#endregion
		#region C050
		public CritereCommunOuiNonViewModel C050 { get; set; }
		#endregion
		#region C051
		public CritereCommunOuiNonViewModel C051 { get; set; }
		#endregion
		#region C052
		public CritereCommunOuiNonViewModel C052 { get; set; }
		#endregion
		#region C053
		public CritereCommunOuiNonViewModel C053 { get; set; }
		#endregion
		#region C054
		public CritereCommunOuiNonViewModel C054 { get; set; }
		#endregion
		#region C055
		public CritereCommunOuiNonViewModel C055 { get; set; }
		#endregion
		#region C056
		public CritereOuiNonViewModel C056 { get; set; }
		#endregion
		#region C057
		public CritereComboViewModel C057 { get; set; }
		#endregion
		#region C058
		public CritereOuiNonViewModel C058 { get; set; }
		#endregion
		#region C059
		public CritereOuiNonViewModel C059 { get; set; }
		#endregion
		#region C060
		public CritereOuiNonViewModel C060 { get; set; }
		#endregion
		#region C061
		public CritereOuiNonViewModel C061 { get; set; }
		#endregion
		#region C062
		public CritereOuiNonViewModel C062 { get; set; }
		#endregion
		#region C063
		public CritereCompositeOuiNonViewModel C063 { get; set; }
		#endregion
		#region C064
		public CritereCompositeOuiNonViewModel C064 { get; set; }
		#endregion
		#region C065
		public CritereCompositeOuiNonViewModel C065 { get; set; }
		#endregion
		#region C066
		public CritereOuiNonViewModel C066 { get; set; }
		#endregion
		#region C067
		public CritereOuiNonViewModel C067 { get; set; }
		#endregion
		#region C068
		public CritereOuiNonViewModel C068 { get; set; }
		#endregion
		#region C069
		public CritereOuiNonViewModel C069 { get; set; }
		#endregion
		#region C070
		public CritereOuiNonViewModel C070 { get; set; }
		#endregion
		#region C071
		public CritereOuiNonViewModel C071 { get; set; }
		#endregion
		#region C072
		public CritereOuiNonViewModel C072 { get; set; }
		#endregion
		#region C073
		public CritereOuiNonViewModel C073 { get; set; }
		#endregion
		#region C074
		public CritereOuiNonViewModel C074 { get; set; }
		#endregion
		#region C075
		public CritereOuiNonViewModel C075 { get; set; }
		#endregion
		#region C076
		public CritereOuiNonViewModel C076 { get; set; }
		#endregion
		#region C077
		public CritereOuiNonViewModel C077 { get; set; }
		#endregion
		#region C078
		public CritereOuiNonViewModel C078 { get; set; }
		#endregion
		#region C079
		public CritereOuiNonViewModel C079 { get; set; }
		#endregion
		#region C080
		public CritereOuiNonViewModel C080 { get; set; }
		#endregion
		#region C081
		public CritereOuiNonViewModel C081 { get; set; }
		#endregion
		#region C082
		public CritereOuiNonViewModel C082 { get; set; }
		#endregion
		#region C083
		public CritereOuiNonViewModel C083 { get; set; }
		#endregion
		#region C084
		public CritereOuiNonViewModel C084 { get; set; }
		#endregion
		#region C085
		public CritereOuiNonViewModel C085 { get; set; }
		#endregion
		#region C086
		public CritereOuiNonViewModel C086 { get; set; }
		#endregion
		#region C087
		public CritereOuiNonViewModel C087 { get; set; }
		#endregion
		#region C088
		public CritereOuiNonViewModel C088 { get; set; }
		#endregion
		#region C089
		public CritereOuiNonViewModel C089 { get; set; }
		#endregion
		#region C090
		public CritereOuiNonViewModel C090 { get; set; }
		#endregion
		#region C091
		public CritereOuiNonViewModel C091 { get; set; }
		#endregion
		#region C092
		public CritereOuiNonViewModel C092 { get; set; }
		#endregion
		#region C093
		public CritereOuiNonViewModel C093 { get; set; }
		#endregion
		#region C094
		public CritereOuiNonViewModel C094 { get; set; }
		#endregion
		#region C095
		public CritereCommunOuiNonViewModel C095 { get; set; }
		#endregion
		#region C096
		public CritereCommunOuiNonViewModel C096 { get; set; }
		#endregion
		#region C097
		public CritereCommunOuiNonViewModel C097 { get; set; }
		#endregion
		#region C098
		public CritereCommunOuiNonViewModel C098 { get; set; }
		#endregion
		#region C099
		public CritereCommunOuiNonViewModel C099 { get; set; }
		#endregion
		#region C100
		public CritereOuiNonViewModel C100 { get; set; }
		#endregion
		#region C101
		public CritereOuiNonViewModel C101 { get; set; }
		#endregion
		#region C102
		public CritereOuiNonViewModel C102 { get; set; }
		#endregion
		#region C103
		public CritereOuiNonViewModel C103 { get; set; }
		#endregion
		#region C104
		public CritereOuiNonViewModel C104 { get; set; }
		#endregion
		#region C105
		public CritereOuiNonViewModel C105 { get; set; }
		#endregion
		#region C106
		public CritereOuiNonViewModel C106 { get; set; }
		#endregion
		#region C107
		public CritereOuiNonViewModel C107 { get; set; }
		#endregion
		#region C108
		public CritereOuiNonViewModel C108 { get; set; }
		#endregion
		#region C109
		public CritereOuiNonViewModel C109 { get; set; }
		#endregion
		#region C110
		public CritereOuiNonViewModel C110 { get; set; }
		#endregion
		#region C111
		public CritereOuiNonViewModel C111 { get; set; }
		#endregion
		#region C112
		public CritereOuiNonViewModel C112 { get; set; }
		#endregion
		#region C113
		public CritereOuiNonViewModel C113 { get; set; }
		#endregion
		#region C114
		public CritereOuiNonViewModel C114 { get; set; }
		#endregion
		#region C115
		public CritereOuiNonViewModel C115 { get; set; }
		#endregion
		#region C116
		public CritereOuiNonViewModel C116 { get; set; }
		#endregion
		#region C117
		public CritereOuiNonViewModel C117 { get; set; }
		#endregion
		#region C118
		public CritereOuiNonViewModel C118 { get; set; }
		#endregion
		#region C119
		public CritereOuiNonViewModel C119 { get; set; }
		#endregion
		#region C120
		public CritereOuiNonViewModel C120 { get; set; }
		#endregion
		#region C121
		public CritereOuiNonViewModel C121 { get; set; }
		#endregion
		#region C122
		public CritereOuiNonViewModel C122 { get; set; }
		#endregion
		#region C123
		public CritereOuiNonViewModel C123 { get; set; }
		#endregion
		#region C124
		public CritereOuiNonViewModel C124 { get; set; }
		#endregion
		#region C125
		public CritereOuiNonViewModel C125 { get; set; }
		#endregion
		#region C126
		public CritereOuiNonViewModel C126 { get; set; }
		#endregion
		#region C127
		public CritereOuiNonViewModel C127 { get; set; }
		#endregion
		#region C128
		public CritereOuiNonViewModel C128 { get; set; }
		#endregion
		#region C129
		public CritereOuiNonViewModel C129 { get; set; }
		#endregion
		#region C130
		public CritereOuiNonViewModel C130 { get; set; }
		#endregion
		#region C131
		public CritereOuiNonViewModel C131 { get; set; }
		#endregion
		#region C132
		public CritereOuiNonViewModel C132 { get; set; }
		#endregion
		#region C133
		public CritereOuiNonViewModel C133 { get; set; }
		#endregion
		#endregion

		/// <summary>
		/// Puts the capacity answer into criterion 25's short label in place of "#NNN#", e.g. a
		/// capacity of 6 turns "#NNN#" into "6". When Resultat is null, string.Replace receives
		/// null and simply removes the placeholder; QGen_Capacites itself must be set by the time
		/// this runs.
		/// </summary>
		public void InitLibellesSuivantCapacite()
		{
			C025.LibelleCourt = CMoteur2022.Instance.RechercherCritere(25).LibelleCourt.Replace("#NNN#", QGen_Capacites.Resultat?.ToString());
		}

		#region propriétés métiers
		/// <summary>
		/// Catégorie de classement demandée par le client pour le meuble
		/// </summary>
		public int Categorie
		{
			// Read-only; it returns 0 until InitDonneesAsync sets _categorie.
			get { return _categorie; }
		}

		/// <summary>
		/// Nombre de critères obligatoires
		/// </summary>
		public int NbCriteresObligatoires { get; set; }

		/// <summary>
		/// Nombre de critères obligatoires possibles
		/// </summary>
		public int NbCriteresObligatoiresPossibles { get; set; }

		/// <summary>
		/// Nombre de critères optionnels possibles
		/// </summary>
		public int NbCriteresOptionnelsPossibles { get; set; }

		/// <summary>
		/// Nombre de critères optionnels
		/// </summary>
		public int NbCriteresOptionnels { get; set; }

		/// <summary>
		/// Indicateur levé lorsque la mise à jour résulte d'un événement utilisateur
		/// </summary>
		public bool AvecNotification{ get; set; }

		public int NbPointsOptionnels
		{
			get => _NbPointsOptionnels;
			set
			{
				// Change notices are raised only when the point count actually changes.
				if (_NbPointsOptionnels != value)
				{
					SetProperty(ref _NbPointsOptionnels, value);
				}
			}
		}

		public int NbPointsObligatoires
		{
			get => _NbPointsObligatoires;
			set
			{
				if (_NbPointsObligatoires != value)
				{
					SetProperty(ref _NbPointsObligatoires, value);
				}
			}
		}

		public int NbPointsObligatoiresPossibles
		{
			get => _NbPointsObligatoiresPossibles;
			set
			{
				if (_NbPointsObligatoiresPossibles != value)
				{
					SetProperty(ref _NbPointsObligatoiresPossibles, value);
				}
			}
		}

		public int NbPointsOptionnelsPossibles
		{
			get => _NbPointsOptionnelsPossibles;
			// SetProperty compares the old and new values itself and raises a change notice only
			// on a difference.
			set => SetProperty(ref _NbPointsOptionnelsPossibles , value);
		}

		public List<IPiece> Pieces
		{
			get => _pieces;
			set
			{
				// Reference comparison, so a new list instance always notifies even if its content
				// is unchanged; changes made inside the existing list do not notify.
				if (_pieces != value)
				{
					SetProperty(ref _pieces, value);
				}
			}
		}

		#region prorpiétés moteur
		#region : C_Q_Visite
		/// <summary>
		/// The engine visit given to the constructor; InitDonneesAsync reads it for the visit data,
		/// pieces, criteria and questions.
		/// </summary>
		VisiteMoteur _VisiteMoteur { get; set; }

		public VisiteViewModel _visiteViewModel { get; set; }

		#endregion
		#endregion

		public Visite LaVisite
		{
			get { return _LaVisite; }
			// Plain field write with no change notification.
			set { _LaVisite = value; }
		}

		public eTypeVisite TypeVisite
		{
			// Fixed value; this view model only handles classement visits.
			get { return eTypeVisite.Classement; }
		}

		/// <summary>
		/// Replaced with empty dictionaries at the start of InitDonneesAsync, before criteria and
		/// questions are registered again.
		/// </summary>
		public Dictionary<int, IInfoCritere> Criteres { get; set; }
		public Dictionary<eQuestion, IInfoQuestion> Questions { get; set; }

		#endregion

		#region propriétés techniques


		/// <summary>
		/// Shortcut to the engine singleton.
		/// </summary>
		CMoteur2022 InstanceMoteur => CMoteur2022.Instance;

		/// <summary>
		/// The inverse of the flag that chose the local managers in the constructor.
		/// </summary>
		public bool IsNotLocal
			=> !ApplicationViewModel.Instance.IsLocal;
		#endregion
	}
}
