/*
 * View model behind a visit result screen. It holds the display state: the selected meuble,
 * comment text and flags, panel visibility, sub-criterion items and the version list. The
 * constructor picks API or local managers for visits and meubles, stores the engine visit, then
 * runs criterion and data setup. Criterion setup uses reflection to bind numbered per-criterion
 * view models to the criteria held by the shared CMoteurCHR engine. InitVersions asks the visit
 * manager for the visit's versions and shows them in version order.
 */
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.Communs;
using Jalvoto.Glam.Moteur;
using Jalvoto.Glam.Moteur.Models;
using Jalvoto.Glam.Mobile.Core.Attributes;
using Jalvoto.Glam.Mobile.Core.Commun;
using Jalvoto.Glam.Mobile.Core.Enumerations;
using Jalvoto.Glam.Mobile.Core.Enumerations.Filtre;
using Jalvoto.Glam.Mobile.Core.Helpers;
using Jalvoto.Glam.Mobile.Core.Manager;
using Jalvoto.Glam.Mobile.Core.Models;
using Jalvoto.Glam.Mobile.Core.Services.Manager;
using Jalvoto.Glam.Mobile.Core.Services.Manager.A_Supprimer;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Jalvoto.Glam.Mobile.Core.ViewModels.Common;
using Acr.UserDialogs;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesVisites
{
	[Navigation("Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.LaVisiteCHRView")]
	public partial class ResultatVisiteCHRViewModel : BaseViewModel<Visite>, IResultat
	{
		/// <summary>
		/// These readonly managers are assigned only in the constructor that takes a VisiteMoteur,
		/// so the parameterless constructor leaves them null.
		/// </summary>
		readonly IVisiteManager VisiteManager;
		readonly IMeubleManager MeubleManager;

		Meuble _Meuble;
		/// <summary>
		/// The meuble is also passed to the visit manager when versions are loaded, so it must be
		/// set before InitVersions runs.
		/// </summary>
		public Meuble Meuble
		{
			get { return _Meuble; }
			set
			{
				if (_Meuble != value)
				{
					SetProperty(ref _Meuble, value);
				}
			}
		}

		Visite _Visite;
		protected List<IPiece> _pieces;
		CInfoCommune _Commune;

		double? _SurfaceReference;
		double? _SurfaceMeuble;

		CritereViewModel _CurrentCritereViewModel;

		#region Commentaire
		String _TexteCommentaire;
		public String TexteCommentaire
		{
			get => _TexteCommentaire;
			set => SetProperty(ref _TexteCommentaire, value);
		}
		#endregion
		#region CommentaireVisible
		Boolean _TexteCommentaireVisible;
		public Boolean TexteCommentaireVisible
		{
			get => _TexteCommentaireVisible;
			set => SetProperty(ref _TexteCommentaireVisible, value);
		}
		#endregion
		#region AideCommentaireVisible
		Boolean _TexteAideVisible;
		public Boolean TexteAideVisible
		{
			get => _TexteAideVisible;
			set => SetProperty(ref _TexteAideVisible, value);
		}
		#endregion

		Boolean _IsSaisieCommentaireVisible;

		#region PanelsVisible
		Boolean _IsSuiviAdminVisible;
		Boolean _IsGeneraliteVisible;
		Boolean _IsLesPiecesVisible;
		Boolean _IsLesEspacesCommunVisible;
		Boolean _IsGrilleDeControleVisible;
		Boolean _IsResultatVisible;
		#endregion

		#region Versions
		ObservableCollection<ElementListeVersionCHRViewModel> _versions;
		#endregion

		List<ChapitreViewModel> _ListeChapitresEspaceCommuns;
		ElementListeInt _GC_Chambre_Selectionnee;
		PieceViewModel _PieceSelectionnee;
		List<ComboBoxHelper.ElementListeTechnicien> _SuiviAdmin_ListeTechniciens;
		ComboBoxHelper.ElementListeTechnicien _SuiviAdmin_TechnicienSelectionne;

		private VisiteMoteur VisiteMoteur { get; set; }
		private VisiteViewModel VisiteViewModel { get; set; }

		/// <summary>
		/// Criteria and sub-criterion texts are read from this shared engine instance rather than
		/// from the visit.
		/// </summary>
		private CMoteurCHR InstanceMoteur => CMoteurCHR.Instance;

		public ResultatVisiteCHRViewModel()
		{
		}

		public ResultatVisiteCHRViewModel(VisiteMoteur visiteMoteur)
		{
			LaVisite = visiteMoteur;
			// API managers are the default and are replaced by local ones when the application
			// runs in local mode.
			VisiteManager = new ApiVisiteManager();
			MeubleManager = new ApiMeubleManager();

			if (ApplicationViewModel.Instance.IsLocal)
			{
				VisiteManager = new LocalVisiteManager();
				MeubleManager = new LocalMeubleManager();
			}

			// The engine visit is stored before criterion and data setup so that those steps can
			// read it.
			VisiteMoteur = visiteMoteur;

			InitCritereModel();
			InitDonnees();
			IsSuiviAdminVisible = true;

			IsMajEnCours = false;
		}

		private void InitCriteres()
		{
			var ListeCriteres = InstanceMoteur.Criteres.ToList();

			// Only public properties named "ViewModel_C" followed by exactly three characters are
			// kept, for example ViewModel_C007.
			var listeProprietes = this.GetType()
				.GetProperties()
				.Where(x => x.Name.StartsWith("ViewModel_C") && x.Name.Length == 14).ToList();

			// Every number from 1 to 243 needs a matching property, because First throws
			// InvalidOperationException when none parses to that number.
			for (var i = 1; i <= 243; i++)
			{
				// The three characters after "ViewModel_C" are read as a number and compared with
				// the criterion number, so 3 does not pick up a name ending in 13 or 243.
				IInfoCritere infoCritere = (IInfoCritere)listeProprietes.First(x => int.TryParse(x.Name.Substring(11), out var numero) && numero == i).GetValue(this);
				infoCritere.Critere = ListeCriteres.FirstOrDefault(x => x.Numero == i);
				// The status comes from the criterion's per-category table, keyed by the current
				// Categorie.
				infoCritere.Statut = infoCritere.Critere.StatutParCategorie[Categorie];
				SetInfoCritere(i, infoCritere);
			}
		}

		/// <summary>
		/// Builds one yes/no item per sub-criterion text stored in the engine under this criterion
		/// number. Each item is created with number 0 and shows neither a number nor a result
		/// colour. A number with no texts gives an empty array.
		/// </summary>
		private CritereOuiNonViewModel[] InitSousCritereModel(int numero)
		{
			if (!InstanceMoteur._TextesSousCriteres.ContainsKey(numero))
			{
				return new CritereOuiNonViewModel[0];
			}

			return InstanceMoteur._TextesSousCriteres[numero].Select(x => new CritereOuiNonViewModel(0, this, true)
			{
				LibelleCourt = x,
				AfficherNumero = false,
				AfficherCouleurResultat = false
			}).ToArray();
		}

		public async Task InitVersions()
		{
			// The reference ID is used when set (not null nor empty); otherwise the provisional
			// reference ID is used, which may be null.
			var visiteId = VisiteViewModel.Visite.VisiteReferenceID.GetValueOrDefault() != Guid.Empty ? VisiteViewModel.Visite.VisiteReferenceID : VisiteViewModel.Visite.VisiteReferenceIDProvisoire;
			// The pivot ID falls back to the provisional visit ID when VisiteID is Guid.Empty.
			var visitePivotId = VisiteViewModel.Visite.VisiteID != Guid.Empty ? VisiteViewModel.Visite.VisiteID : VisiteViewModel.Visite.VisiteIDProvisoire;
			// A non-null reference ID wins. For example, with no reference ID and no provisional
			// reference ID, visiteId is null and versions are fetched by the pivot ID.
			var listeVersions = visiteId != null ? await VisiteManager.GetVersions(Meuble, visiteId.Value) : await VisiteManager.GetVersions(Meuble, visitePivotId);
			// Items are sorted in ascending VisiVersion order whatever order the manager returns.
			var listeItems = listeVersions.Select(x => new ElementListeVersionCHRViewModel(this, x)).OrderBy(x => x.VisiVersion).ToList();

			// Ajouter la version provisoire de la visite, si la liste ne contient aucune version
			if (!listeItems.Any()) listeItems.Add(new ElementListeVersionCHRViewModel(this, VisiteMoteur));

			// Pour l'affichage
			Versions = new ObservableCollection<ElementListeVersionCHRViewModel>(listeItems);
		}
	}
}
