/*
 * Drives a searchable list of furnished rentals (meublés): it builds a criteria object from the
 * search form, asks the meuble manager for matching rows and wraps each one in a row view model.
 * The remote API managers are used unless the application runs in local mode, in which case local
 * managers are used. Each search saves its criteria in the session, and Initialize reads them back
 * to refill the form and rerun the search. Rows can also be marked and extracted, meaning the
 * meuble and its owner or agent contact are pulled to the device through the managers, and the
 * list is then reloaded.
 */
using Jalvoto.Glam.Mobile.Core.Attributes;
using Jalvoto.Glam.Mobile.Core.Extension;
using Jalvoto.Glam.Mobile.Core.Services.Manager;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.DTO;
using Jalvoto.Glam.Models.DTO.Meuble;
using Microsoft.Maui.Storage;
using MvvmCross.Commands;
using System.Collections.ObjectModel;
using System.Diagnostics.Tracing;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesMeubles
{
    [Navigation("Jalvoto.Glam.Mobile.Forms.Navigation.LesMeubles.LesMeublesView")]
    public class LesMeublesViewModel : BaseViewModel<Meuble>
    {
        #region variables
        /// <summary>
        /// Upper page bound compared against page by the paging commands and by the IsFirstPage and
        /// IsLastPage setters.
        /// </summary>
        private int maxpage = 0;
        /// <summary>
        /// Current page, 1-based; PreviousPage never takes it below 1.
        /// </summary>
        private int page = 1;
        int nbpageaffichees = 50;
        /// <summary>
        /// Chosen once in the constructor and shared by every row view model that LoadMeubles
        /// creates.
        /// </summary>
        private readonly IMeubleManager MeubleManager;
        private readonly IContactManager ContactManager;
        /// <summary>
        /// Backing field for ListeMeubles; it is replaced as a whole rather than edited in place.
        /// </summary>
        private ObservableCollection<ElementListeMeublesViewModel> _ListeMeubles;

        private bool _IsRechercheAvanceeExpanded;
        private bool _IsLastPage;
        private bool _IsFirstPage;

        private bool _ExtractionVisible; //les éléments sélectionnés dans la liste apparaissent avec une coche pour ceux qui peuvent être extraits
        private bool _ExtractionTous; // on coche les élmts cochables, on les décoches

        string _Prestataire;
        string _Denomination;
        string _CodePostal;
        string _Commune;
        /// <summary>
        /// Defaults where no classement filter is checked; getCritereDto does not send this flag.
        /// </summary>
        bool _isClassementTous = true;

        bool _isClassementNC = false;
        bool _isClassement1 = false;
        bool _isClassement2 = false;
        bool _isClassement3 = false;
        bool _isClassement4 = false;
        bool _isClassement5 = false;
        string _Identifiant;
        private ElementListe _TerritoireSelectionne;
        private ElementListe _TechnicienSelectionne;
        private ElementListe _OfficeSelectionne;
        string _VisiteAu;
        string _ClassementDu;
        string _ClassementAu;
        string _VisiteDu;

        /// <summary>
        /// The Tous/Oui/Non triplets below hold a three-state filter: Tous (the default) sends
        /// null, meaning no filter.
        /// </summary>
        bool _isAdherentTous = true;
        bool _isAdherentOui = false;
        bool _isAdherentNon = false;

        bool _isExtraitTous = true;
        bool _isExtraitOui = false;
        bool _isExtraitNon = false;

        private List<ElementListe> _LesTerritoires;
        private List<ElementListe> _LesOTs;
        private List<ElementListe> _LesTechnicien;

        private List<ElementListeInt> _ListeCapacite;
        private ElementListeInt _CapaciteSelectionne;
        #endregion

        #region constructor
        public LesMeublesViewModel()
        {
            // The API managers are the default; the local managers replace them when the app runs
            // in local mode.
            MeubleManager = new ApiMeubleManager();
            ContactManager = new ApiContactManager();
            if (ApplicationViewModel.Instance.IsLocal)
            {
                MeubleManager = new LocalMeubleManager();
                ContactManager = new LocalContactManager();
            }
        }
        public bool IsNotLocal => !ApplicationViewModel.Instance.IsLocal;

        /// <summary>
        /// The lists must be loaded by ChargerMoteurRecherche before InitFromDto runs, because
        /// InitFromDto picks the selected territoire, technicien, office and capacité out of those
        /// lists. In local mode the list is loaded at once. A saved search then triggers a second
        /// load with the restored criteria.
        /// </summary>
        public override async Task Initialize()
        {
            await base.Initialize();
            // Starts with an empty collection so the view binds to a non-null list before any
            // results arrive.
            ListeMeubles = new ObservableCollection<ElementListeMeublesViewModel>();
            ChargerMoteurRecherche();

            if (IsLocal) 
            {
                await LoadMeubles();
            }

            // The session keeps the criteria stored by SaveSearch, so returning to this page
            // restores the previous search.
            if (ApplicationViewModel.Instance.Session.RechercheMeuble.Count() > 0)
            {
                InitFromDto(ApplicationViewModel.Instance.Session.RechercheMeuble);
                await LoadMeubles();
            }
        }

        #endregion

        #region Recherche et Affichage des résultats

        /// <summary>
        /// Parses with DateTime.TryParse under the current culture. Empty or unreadable text gives
        /// null, so that date bound is left out of the search instead of raising an error.
        /// </summary>
        private DateTime? ConvertTodate(string value)
        {
            if (DateTime.TryParse(value, out DateTime dateTime))
            {
                return dateTime;
            }
            else
                return null;
        }

        /// <summary>
        /// Shows a loading indicator, queries the manager with the current form criteria, and sets
        /// StatusMessage to the row count (for example, 12 rows gives "12 Résultats"). It then
        /// wraps each result in a row view model that gets this page and both managers, and
        /// replaces ListeMeubles with a new collection.
        /// </summary>
        public async Task LoadMeubles()
        {
            UserDialogsExtensions.ShowLoading("Chargement des meublés");
            var result = await MeubleManager.GetList(getCritereDto());
            StatusMessage = result?.Count + " Résultats";
            var lstMeublesVM = result.Select(x => new ElementListeMeublesViewModel(this, x, MeubleManager, ContactManager));

            ListeMeubles = new ObservableCollection<ElementListeMeublesViewModel>(lstMeublesVM);
            await UserDialogsExtensions.EndingLoading();
        }

        public ObservableCollection<ElementListeMeublesViewModel> ListeMeubles
        {
            get { return _ListeMeubles; }
            set
            {
                if (_ListeMeubles != value)
                {
                    SetProperty(ref _ListeMeubles, value);
                }
            }
        }

        /// <summary>
        /// Exposes page to bindings. The paging commands change the page field directly, which does
        /// not raise this notification.
        /// </summary>
        public int PageActuelle
        {
            get { return page; }
            set
            {
                if (page != value)
                {
                    page = value;
                    RaisePropertyChanged(() => PageActuelle);
                }
            }
        }


        public bool IsRechercheAvanceeExpanded
        {
            get => _IsRechercheAvanceeExpanded;
            set
            {
                if (_IsRechercheAvanceeExpanded != value)
                {
                    SetProperty(ref _IsRechercheAvanceeExpanded, value);
                }
            }
        }

        /// <summary>
        /// The assigned value is not used: the setter stores false when page equals maxpage and
        /// true otherwise, so the flag is derived only from the paging fields.
        /// </summary>
        public bool IsLastPage
        {
            get => _IsLastPage;
            set
            {
                if (page == maxpage)
                    SetProperty(ref _IsLastPage, false);
                else
                    SetProperty(ref _IsLastPage, true);
            }
        }

        /// <summary>
        /// Same derivation as IsLastPage: false on page 1, true on any other page, whatever value
        /// is assigned.
        /// </summary>
        public bool IsFirstPage
        {
            get => _IsFirstPage;
            set
            {
                if (page == 1)
                    SetProperty(ref _IsFirstPage, false);
                else
                    SetProperty(ref _IsFirstPage, true);
            }
        }


        public IMvxCommand ClickSearchButtonCommand
        {
            get
            {
                return new MvxCommand(ClickSearchButton);
            }
        }

        /// <summary>
        /// Saves the criteria to the session before loading, so a later Initialize restores this
        /// same search.
        /// </summary>
        private void ClickSearchButton()
        {
            SaveSearch();
            LoadMeubles();
        }

        public IMvxCommand PreviousPageCommand
        {
            get
            {
                return new MvxCommand(PreviousPage);
            }
        }

        /// <summary>
        /// Steps back one page and reloads; on page 1 nothing happens.
        /// </summary>
        private void PreviousPage()
        {
            if (page != 1)
            {
                page -= 1;
                LoadMeubles();
            }
        }

        public IMvxCommand NextPageCommand
        {
            get
            {
                return new MvxCommand(NextPage);
            }
        }

        /// <summary>
        /// Steps forward one page and reloads, unless page already equals maxpage.
        /// </summary>
        private void NextPage()
        {
            if (page != maxpage)
            {
                page += 1;
                LoadMeubles();
            }
        }

        public IMvxCommand GoPageCommand
        {
            get
            {
                return new MvxCommand(GoPage);
            }
        }

        private void GoPage()
        {
            if (page >= 1 || page <= maxpage)
            {
                LoadMeubles();
            }
        }

        public IMvxCommand ToogleExpandRechercheAvanceeCommand
        {
            get
            {
                return new MvxCommand(ToogleExpandRechercheAvancee);
            }
        }

        private void ToogleExpandRechercheAvancee()
        {
            IsRechercheAvanceeExpanded = !IsRechercheAvanceeExpanded;
        }

        //Rajoute le demarrage d'une fiche meuble, même vide et pas enregistrée.
        public IMvxCommand AjouterMeubleCommand
        {
            get
            {
                return new MvxAsyncCommand(AjouterMeubleAsync);
            }
        }

        /// <summary>
        /// Opens the detail page with a new, empty Meuble. Nothing is saved here, and errors during
        /// navigation are handled by SafeExecuteAsync.
        /// </summary>
        private Task AjouterMeubleAsync()
        {
            return SafeExecuteAsync(async () =>
            {
                await ApplicationViewModel.Instance.Navigate<LesMeublesDetailViewModel, Meuble>(new Meuble());
            });

        }

        public IMvxCommand ClickViderCriteresCommand
        {
            get
            {
                return new MvxCommand(ClickViderCriteres);
            }
        }

        /// <summary>
        /// Sets every criterion back to its default: empty text, no selection, and Tous for the
        /// classement, adhérent and extrait groups. ClickSearchButton then saves these empty
        /// criteria to the session and reloads the full list.
        /// </summary>
        private void ClickViderCriteres()
        {
            Prestataire = "";
            Denomination = "";
            CodePostal = "";
            Commune = "";
            isClassementTous = true;
            isClassementNC = false;
            isClassement1 = false;
            isClassement2 = false;
            isClassement3 = false;
            isClassement4 = false;
            isClassement5 = false;
            Identifiant = "";
            TerritoireSelectionne = null;
            TechnicienSelectionne = null;
            OfficeSelectionne = null;
            CapaciteSelectionne = null;

            VisiteDu = "";
            VisiteAu = "";
            ClassementDu = "";
            ClassementAu = "";
            isAdherentTous = true;
            isAdherentNon = false;
            isAdherentOui = false;
            isExtraitTous = true;
            isExtraitNon = false;
            isExtraitOui = false;

            ClickSearchButton();
        }
        #endregion

        #region Extraction
        public bool ExtractionVisible
        {
            get => _ExtractionVisible;
            set { SetProperty(ref _ExtractionVisible, value); }
        }

		/// <summary>
		/// Checks or unchecks every row whose EstOnlineActif is true; other rows keep their
		/// SelectionPourExtraction value. The rows are copied into a new collection, and assigning
		/// it to ListeMeubles raises a change notification so the view redraws the checkmarks.
		/// </summary>
		public bool ExtractionTous
		{
            get => _ExtractionTous;
            set
            {
                if (_ExtractionTous != value)
                {
                    _ExtractionTous = value;
                    if (ListeMeubles != null)
                    {
                        var liste = new ObservableCollection<ElementListeMeublesViewModel>();
                        foreach (var meuble in ListeMeubles)
                        {
                            if (meuble.EstOnlineActif)
                                meuble.SelectionPourExtraction = value;

                            liste.Add(meuble);
                        }
                        ListeMeubles = liste;
                    }
                    SetProperty(ref _ExtractionTous, value);
                }
            }
        }

		public IMvxCommand ActiverExtraction
        {
            get { return new MvxCommand(onActiverExtraction); }
        }

        /// <summary>
        /// Shows the checkboxes, then checks every row that can be extracted. If ExtractionTous was
        /// already true, its setter does nothing and the current checks stay as they are.
        /// </summary>
        private void onActiverExtraction()
        {
            ExtractionVisible = true;
            ExtractionTous = true;// on coche tous ceux qui sont extractibles
        }

        public IMvxCommand Extraire
        {
            get { return new MvxAsyncCommand(OnExtraire); }
        }

        /// <summary>
        /// Counts the rows that are both checked and EstOnlineActif, the same filter
        /// OnExtraireSuite uses. Zero shows a toast and stops, 1 gives the singular wording, and 2
        /// or more put the count in the message. The extraction runs only after the user confirms.
        /// </summary>
        private async Task OnExtraire()
        {
            int nbre = ListeMeubles.Where(meubleVM => meubleVM.SelectionPourExtraction && meubleVM.EstOnlineActif).Count();
            string msg;
            if (nbre > 1)
                msg = $"ces {nbre} meublés";
            else if (nbre == 1)
                msg = "ce meublé";
            else
            {
                UserDialogsExtensions.Toast("Vous devez sélectionner un ou plusieurs meublés", UserDialogsExtensions.eToastType.Information);
                return;
            }
            if (await UserDialogsExtensions.ConfirmAsync("Confirmez-vous la récupération en mode mobile de " + msg))
            {
                await OnExtraireSuite();
            }
        }

		/// <summary>
		/// For each selected row, extracts the meuble for the session user, then extracts its
		/// contact: the owner (ProprietaireId) if set, otherwise the agent (MandataireId). The
		/// contact extraction passes true as its last flag, while the meuble extraction passes
		/// false. Rows with neither id get no contact extraction.
		/// </summary>
		private async Task OnExtraireSuite()
        {
            // The query is lazy: it runs during the loop, and ListeMeubles is only replaced after
            // the loop by LoadMeubles.
            var lstMeublesAExtraire = ListeMeubles.Where(meubleVM => meubleVM.SelectionPourExtraction && meubleVM.EstOnlineActif);
            ApplicationViewModel.Instance.BusyContent = "Extraction du contact et de ses meublés...";
            foreach (var meuble in lstMeublesAExtraire)
            {
                await MeubleManager.Extract(meuble.Id, ApplicationViewModel.Instance.Session.User.UtilisateurID, false);
                var IdProprio = meuble.ProprietaireId ?? meuble.MandataireId;
                if (IdProprio != null)
                    await ContactManager.Extract((Guid)IdProprio, ApplicationViewModel.Instance.Session.User.UtilisateurID, true);
            }

            // Clears the busy text before the reload; LoadMeubles then shows its own loading
            // indicator.
            ApplicationViewModel.Instance.BusyContent = null;

            // on rafraichit la liste   
            await LoadMeubles();

        }
		#endregion

		#region WIDGETS DE RECHERCHE AVANCEE

		#region ChargementCaracRecherche
		/// <summary>
		/// Fills the four dropdown lists from the cache and fixed values; these lists must exist
		/// before InitFromDto matches saved ids against them.
		/// </summary>
		private void ChargerMoteurRecherche()
		{
			GetListOTs();
			GetListTechnicien();
			GetListTerritoires();
            GetListCapacites();
		}

		/// <summary>
		/// Keeps the territoires of the session's organisme plus those whose OrganismeId is
		/// Guid.Empty, which are kept for every organisme, and maps them to id/label pairs.
		/// </summary>
		public void GetListTerritoires()
		{
			var liste = CacheManager.Cache.LesTerritoires.Where(x => x.OrganismeId == ApplicationViewModel.Instance.Session.OrganismeID.Value || x.OrganismeId == Guid.Empty).ToList();
			List<ElementListe> lesTerritoires = new List<ElementListe>();
			liste.ForEach(x =>
			{
				lesTerritoires.Add(new ElementListe { Libelle = x.Nom, Id = x.ID });
			});
			ListeTerritoires = lesTerritoires;
		}
		/// <summary>
		/// Uses the same organisme filter as the territoires. A null NomComplet becomes an empty
		/// label.
		/// </summary>
		public void GetListOTs()
		{
			var _ListeOTourismes = CacheManager.GetListOTs().Where(x => x.OrganismeId == ApplicationViewModel.Instance.Session.OrganismeID.Value || x.OrganismeId == Guid.Empty).ToList();
			List<ElementListe> lesOTs = new List<ElementListe>();
			_ListeOTourismes.ForEach(x =>
			{
				lesOTs.Add(new ElementListe { Libelle = x.NomComplet ?? "", Id = x.ID });
			});
			ListeOffices = lesOTs;
		}
		/// <summary>
		/// Uses the user's OrganismeID rather than the session's, and the cache call does the
		/// filtering.
		/// </summary>
		public void GetListTechnicien()
		{
			var _ListeTechniciens = CacheManager.GetListTechnicien(ApplicationViewModel.Instance.Session.User.OrganismeID.Value);
			List<ElementListe> lesTechniciens = new List<ElementListe>();
			_ListeTechniciens.ForEach(x =>
			{
				lesTechniciens.Add(new ElementListe { Libelle = x.NomPrenom, Id = x.ID });
			});
			ListeTechniciens = lesTechniciens;
		}
		/// <summary>
		/// Builds capacités 1 to 10, then puts a blank entry with Id -1 in first place. Choosing
		/// that blank entry sends -1 as CritereCapacite, while a cleared selection (null) sends
		/// null.
		/// </summary>
		public void GetListCapacites()
		{
            List<ElementListeInt> Liste = new List<ElementListeInt>();

            for (int i = 1; i < 11; ++i)
            {
                Liste.Add(new ElementListeInt { Libelle = i.ToString(), Id = i });
            }
            Liste.Insert(0, new ElementListeInt { Libelle = "".ToString(), Id = -1 });
            ListeCapacites = Liste;
        }
		#endregion

		/// <summary>
		/// Turns the extrait radio group into a nullable bool. Oui is checked first, so it wins if
		/// both are set; neither set gives null, meaning no filter.
		/// </summary>
		private bool? GetCritereExtrait()
		{
			if (isExtraitOui == true)
				return true;
			if (isExtraitNon == true)
				return false;
			return null;
		}

		/// <summary>
		/// Same three-state mapping as GetCritereExtrait, for the adhérent group.
		/// </summary>
		private bool? GetCritereAdherent()
		{
			if (isAdherentOui == true)
				return true;
			if (isAdherentNon == true)
				return false;
			return null;
		}

		public string Prestataire
		{
			get => _Prestataire;
			set
			{
				SetProperty(ref _Prestataire, value);
			}
		}

		public string Denomination
		{
			get => _Denomination;
			set
			{
				SetProperty(ref _Denomination, value);
			}
		}

		public string CodePostal
		{
			get => _CodePostal;
			set
			{
				SetProperty(ref _CodePostal, value);
			}
		}

		/// <summary>
		/// The getter upper-cases the stored text, so bindings and getCritereDto both see the
		/// commune in capitals (for example, "lyon" is read as "LYON").
		/// </summary>
		public string Commune
		{
			get => _Commune?.ToUpper();
			set
			{
				SetProperty(ref _Commune, value);
			}
		}

		public bool isClassementTous
		{
			get => _isClassementTous;
			set
			{
				SetProperty(ref _isClassementTous, value);
			}
		}

		public bool isClassementNC
		{
			get => _isClassementNC;
			set { SetProperty(ref _isClassementNC, value); }
		}

		public bool isClassement1
		{
			get => _isClassement1;
			set { SetProperty(ref _isClassement1, value); }
		}

		public bool isClassement2
		{
			get => _isClassement2;
			set { SetProperty(ref _isClassement2, value); }
		}

		public bool isClassement3
		{
			get => _isClassement3;
			set { SetProperty(ref _isClassement3, value); }
		}

		public bool isClassement4
		{
			get => _isClassement4;
			set { SetProperty(ref _isClassement4, value); }
		}

		public bool isClassement5
		{
			get => _isClassement5;
			set { SetProperty(ref _isClassement5, value); }
		}

		public string Identifiant
		{
			get => _Identifiant;
			set { SetProperty(ref _Identifiant, value); }
		}

		public ElementListe TerritoireSelectionne
		{
			get => _TerritoireSelectionne;
			set
			{
				SetProperty(ref _TerritoireSelectionne, value);
			}
		}

		public ElementListe TechnicienSelectionne
		{
			get => _TechnicienSelectionne;
			set
			{
				SetProperty(ref _TechnicienSelectionne, value);
			}
		}

		public ElementListe OfficeSelectionne
		{
			get => _OfficeSelectionne;
			set
			{
				SetProperty(ref _OfficeSelectionne, value);
			}
		}

		public string VisiteAu
		{
			get => _VisiteAu;
			set { SetProperty(ref _VisiteAu, value); }
		}

		public string ClassementDu
		{
			get => _ClassementDu;
			set { SetProperty(ref _ClassementDu, value); }
		}

		public string ClassementAu
		{
			get => _ClassementAu;
			set
			{
				SetProperty(ref _ClassementAu, value);
			}
		}

		public string VisiteDu
		{
			get => _VisiteDu;
			set
			{
				SetProperty(ref _VisiteDu, value);
			}
		}

		/// <summary>
		/// The three Tous/Oui/Non properties are not linked here; keeping only one of them true
		/// depends on the view or on InitFromDto.
		/// </summary>
		public bool isAdherentTous
		{
			get => _isAdherentTous;
			set
			{
				SetProperty(ref _isAdherentTous, value);
				RaisePropertyChanged(() => isAdherentTous);
			}
		}

		public bool isAdherentOui
		{
			get => _isAdherentOui;
			set { SetProperty(ref _isAdherentOui, value); }
		}

		public bool isAdherentNon
		{
			get => _isAdherentNon;
			set { SetProperty(ref _isAdherentNon, value); }
		}

		public bool isExtraitTous
		{
			get => _isExtraitTous;
			set
			{
				SetProperty(ref _isExtraitTous, value);
				RaisePropertyChanged(() => isExtraitTous);
			}
		}

		public bool isExtraitOui
		{
			get => _isExtraitOui;
			set { SetProperty(ref _isExtraitOui, value); }
		}

		public bool isExtraitNon
		{
			get => _isExtraitNon;
			set { SetProperty(ref _isExtraitNon, value); }
		}

		public List<ElementListe> ListeTerritoires
		{
			get { return _LesTerritoires; }
			set { SetProperty(ref _LesTerritoires, value); }
		}
		public List<ElementListe> ListeOffices
		{
			get { return _LesOTs; }
			set
			{
				SetProperty(ref _LesOTs, value);
			}
		}
		public List<ElementListe> ListeTechniciens
		{
			get { return _LesTechnicien; }
			set { SetProperty(ref _LesTechnicien, value); }
		}

		public List<ElementListeInt> ListeCapacites
		{
			get { return _ListeCapacite; }
			set { SetProperty(ref _ListeCapacite, value); }
		}

        public ElementListeInt CapaciteSelectionne
        {
			get => _CapaciteSelectionne; 
            set
            {
				SetProperty(ref _CapaciteSelectionne, value);
            }
		}

		/// <summary>
		/// Text filters are sent as typed, except that Prestataire and Denomination are trimmed and
		/// Commune is upper-cased by its getter. Selections send only their Id, or null when
		/// nothing is selected. Date fields go through ConvertTodate, so text that cannot be parsed
		/// drops that bound.
		/// </summary>
		public CriteresMeuble getCritereDto() //recupere les criteres de recherche saisies pour une meuble comme un objet CriteresMeuble
		=> new CriteresMeuble()
		{ // les critères directs que nous recupérons de la page en tant que string
			CriterePrestataire = Prestataire?.Trim(),
			CritereDenomination = Denomination?.Trim(),
			CritereCodePostal = CodePostal,
			CritereCommune = Commune,
			//les élements dont on recupère l'ID
			CritereTechnicien = TechnicienSelectionne?.Id,
			CritereCapacite = CapaciteSelectionne?.Id,
			CritereIdentifiant = Identifiant,
			CritereTerritoire = TerritoireSelectionne?.Id,
			CritereOfficeTourisme = OfficeSelectionne?.Id,

			CritereAdherent = GetCritereAdherent(),

			CritereClassementNC = isClassementNC,
			CritereClassement1 = isClassement1,
			CritereClassement2 = isClassement2,
			CritereClassement3 = isClassement3,
			CritereClassement4 = isClassement4,
			CritereClassement5 = isClassement5,
			// 2 derniers critères -- element à date que l'on convertit en date réelle
			CritereVisiteDu = ConvertTodate(VisiteDu),
			CritereVisiteAu = ConvertTodate(VisiteAu),
			CritereClassementDu = ConvertTodate(ClassementDu),
			CritereClassementAu = ConvertTodate(ClassementAu),
			// critere meubles extrait
			CritereExtrait = GetCritereExtrait(),
		};

		/// <summary>
		/// Refills the form from saved criteria. Each selection is found by Id in the lists loaded
		/// by ChargerMoteurRecherche, and an id with no match clears that selection.
		/// </summary>
		public void InitFromDto(CriteresMeuble criteres)
		{
			Prestataire = criteres.CriterePrestataire;
			Denomination = criteres.CritereDenomination;
			CodePostal = criteres.CritereCodePostal;
			Commune = criteres.CritereCommune;
			TechnicienSelectionne = ListeTechniciens.FirstOrDefault(x => (x.Id == criteres.CritereTechnicien));
			CapaciteSelectionne = ListeCapacites.FirstOrDefault(x => x.Id == criteres.CritereCapacite);
            Identifiant = criteres.CritereIdentifiant;
			TerritoireSelectionne = ListeTerritoires.FirstOrDefault(x => (x.Id == criteres.CritereTerritoire));
			OfficeSelectionne = ListeOffices.FirstOrDefault(x => (x.Id == criteres.CritereOfficeTourisme));

			// A null criterion sets only Tous to true; Oui and Non are written only when a value
			// exists.
			isAdherentTous = !(criteres.CritereAdherent.HasValue);
			if (criteres.CritereAdherent.HasValue)
			{
				isAdherentOui = criteres.CritereAdherent.GetValueOrDefault();
				isAdherentNon = !criteres.CritereAdherent.GetValueOrDefault();
			}

			// isClassementTous is not restored, so it keeps its current value.
			isClassementNC = criteres.CritereClassementNC;
			isClassement1 = criteres.CritereClassement1;
			isClassement2 = criteres.CritereClassement2;
			isClassement3 = criteres.CritereClassement3;
			isClassement4 = criteres.CritereClassement4;
			isClassement5 = criteres.CritereClassement5;

			// 2 derniers critères -- element à date que l'on convertit en date réelle
			if (criteres.CritereVisiteDu.HasValue)
				VisiteDu = criteres.CritereVisiteDu.GetValueOrDefault().ToString("dd/MM/yyyy");
			if (criteres.CritereVisiteAu.HasValue)
				VisiteAu = criteres.CritereVisiteAu.GetValueOrDefault().ToString("dd/MM/yyyy");
			if (criteres.CritereClassementDu.HasValue)
				ClassementDu = criteres.CritereClassementDu.GetValueOrDefault().ToString("dd/MM/yyyy");
			if (criteres.CritereClassementAu.HasValue)
				ClassementAu = criteres.CritereClassementAu.GetValueOrDefault().ToString("dd/MM/yyyy");

			// Same three-state restore as the adhérent group.
			isExtraitTous = !(criteres.CritereExtrait.HasValue);
			if (criteres.CritereExtrait.HasValue)
			{
				isExtraitOui = criteres.CritereExtrait.GetValueOrDefault();
				isExtraitNon = !criteres.CritereExtrait.GetValueOrDefault();
			}
		}

		/// <summary>
		/// Stores the current criteria in the session, where Initialize finds them the next time
		/// this page is opened.
		/// </summary>
		private void SaveSearch()
		{
			ApplicationViewModel.Instance.Session.RechercheMeuble = getCritereDto();
		}
		#endregion
	}
}
