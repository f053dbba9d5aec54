/*
 * Drives a visit search screen: it holds the search criteria bound to the view, turns them into a
 * CriteresVisite DTO, asks the visit manager for matching visits and wraps each result in an
 * ElementListeVisiteViewModel. Initialize must run first, because InitFromDto looks up saved
 * selections in the combo lists that LoadCombos fills; only after that does it restore criteria
 * kept in the session. A search saves the criteria to the session before loading, so a later
 * Initialize can restore them. Opening a visit gathers the visit, its Meuble, commune and owner,
 * builds a VisiteMoteur and navigates to a result view model chosen from the visit's grid. The
 * managers are API or local ones, depending on the application mode at construction.
 */
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.DTO;
using Jalvoto.Glam.Models.Extensions;
using Jalvoto.Glam.Mobile.Core.Attributes;
using Jalvoto.Glam.Mobile.Core.Helpers;
using Jalvoto.Glam.Mobile.Core.Services.Manager;
using Jalvoto.Glam.Mobile.Core.Services.Web;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Jalvoto.Glam.Moteur.Helpers;
using Jalvoto.Glam.Moteur.Models;
using Jalvoto.Glam.Moteur.XML;
using Acr.UserDialogs;
using MvvmCross.Commands;
using Omu.ValueInjecter;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesVisites
{
    [Navigation("Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.LesVisitesView")]
    public class LesVisitesViewModel : BaseViewModel<LesVisites>
    {
        #region Variable

        /// <summary>
        /// Set once in the constructor and handed on to every list element and every result view
        /// model opened from here, so all of them work against the same source, either API or
        /// local.
        /// </summary>
        private readonly IVisiteManager VisiteManager;
        private readonly IContactManager ContactManager;
        private readonly IMeubleManager MeubleManager;

        #region CriteresRecherche

        /// <summary>
        /// Replaced with a new collection on each load rather than edited item by item.
        /// </summary>
        private ObservableCollection<ElementListeVisiteViewModel> _ListeVisites;
        /// <summary>
        /// Only toggled by the expand command; it does not take part in the search criteria.
        /// </summary>
        private bool _IsRechercheAvanceeExpanded = false;

        /// <summary>
        /// Free-text criteria. Prestataire and Denomination are trimmed when the DTO is built;
        /// CodePostal and Commune are sent as typed.
        /// </summary>
        private string _Prestataire;
        private string _Denomination;
        private string _CodePostal;
        private string _Commune;

        /// <summary>
        /// Combo source whose first entry is blank with Guid.Empty, standing for no territory
        /// filter.
        /// </summary>
        private List<ElementListeTerritoire> _ListeTerritoires;
    private ElementListeTerritoire _TerritoireSelectionne;     

        /// <summary>
        /// Star classement checkboxes. IsClassementTous is kept in step with the five others by
        /// their setters.
        /// </summary>
        private bool _IsClassementTous;
        private bool _IsClassement1;
        private bool _IsClassement2;
        private bool _IsClassement3;
        private bool _IsClassement4;
        private bool _IsClassement5;

        /// <summary>
        /// Capacity list from LoadCombos; the grid list is built lazily by its getter instead.
        /// </summary>
        private List<ElementListeCapacite> _ListeCapacite;
        private List<ElementListeVisiGrille> _ListeVisiGrille;

        private ElementListeVisiGrille _VisiGrilleSelectionne;
        private ElementListeCapacite _CapaciteSelectionne;

        /// <summary>
        /// Dates are kept as text: they become DateTime? through ToFrenchDate when the DTO is
        /// built, and are formatted with the short date pattern "d" when restored.
        /// </summary>
        private string _DateDebut;
        private string _DateFin;

        private string _NumeroDossier;

        private List<ElementListeEtatVisite> _ListeEtatVisite;
        private ElementListeEtatVisite _EtatVisiteSelectionnee;
        private List<ElementListeNatureVisite> _ListeNatureVisite;
        private ElementListeNatureVisite _NatureVisiteSelectionne;
        private List<ElementListeTypeVisite> _ListeTypeVisite;
        private ElementListeTypeVisite _TypeVisiteSelectionne;
        private List<ElementListeTypeDossier> _ListeTypeDossier;
        private ElementListeTypeDossier _TypeDossierSelectionne;

        /// <summary>
        /// Radio groups for the owner's answer and for the extract. The Tous flags are set on load
        /// and reset, but only the other flags are read when the criteria are built.
        /// </summary>
        private bool _ReponseProprietaireTous;
        private bool _ReponseProprietaireOui;
        private bool _ReponseProprietaireNon;
        private bool _ReponseProprietaireNonRenseignee;
        private bool _ExtraitTous;
        private bool _ExtraitOui;
        private bool _ExtraitNon;

        /// <summary>
        /// Also handed to every result view model opened by NavigateVisite as its technician list.
        /// </summary>
        private List<ComboBoxHelper.ElementListeTechnicien> _ListeTechniciens;
        private ComboBoxHelper.ElementListeTechnicien _TechnicienSelectionne;
        #endregion

        #endregion

        #region Constructors

        /// <summary>
        /// The API managers are created first and replaced as a group in local mode. The choice is
        /// made here only, so a later change of IsLocal does not change which managers this
        /// instance uses.
        /// </summary>
        public LesVisitesViewModel()
        {
            VisiteManager = new ApiVisiteManager();
            ContactManager = new ApiContactManager();
            MeubleManager = new ApiMeubleManager();

            if (ApplicationViewModel.Instance.IsLocal)
            {
                VisiteManager = new LocalVisiteManager();
                ContactManager = new LocalContactManager();
                MeubleManager = new LocalMeubleManager();
            }
        }

        #endregion

        #region Public pour Xaml

        /// <summary>
        /// Read from the application-wide flag on each get; no change notification is raised for it
        /// here.
        /// </summary>
        public bool IsNotLocal
        {
            get
            {
                return !ApplicationViewModel.Instance.IsLocal;
            }
        }

        /// <summary>
        /// Order matters: base initialisation, then an empty list so the binding never sees null,
        /// then radio defaults and combo lists, and only then the restore from the session, since
        /// InitFromDto looks up values in those lists.
        /// </summary>
        public override async Task Initialize()
        {
            await base.Initialize();

            ListeVisites = new ObservableCollection<ElementListeVisiteViewModel>();

            // The loading dialog is closed when the using block disposes it, once both radios and
            // combos are ready.
            using (var loading = UserDialogs.Instance.Loading("Chargement des combobox !", null, null, true))
            {
                loading.Show();
                LoadRadioButtons();
                await LoadCombos();
            }

            // In local mode the list is loaded at once, even without saved criteria. This call is
            // not awaited, so Initialize carries on while it runs.
            if (this.IsLocal)
            {
                this.LoadVisites();
            }
            //Appliquer les critères de la session cache dans les critères de recherche
            if (ApplicationViewModel.Instance.Session.RechercheVisite.Count() > 0)
            {
                InitFromDto(ApplicationViewModel.Instance.Session.RechercheVisite);

                await LoadVisites();
            }
        }

        /// <summary>
        /// Works in two stages, each under its own loading dialog: fetch the DTOs from the manager,
        /// then wrap them in element view models.
        /// </summary>
        public async Task LoadVisites()
        {
            List<ElementListeVisiteViewModel> listVisite;
            List<VisiteListDTO> listVisiteDto = new List<VisiteListDTO>();
            using (var loading = UserDialogs.Instance.Loading("Chargement des visites ...", null, null, true))
            {
                loading.Show();
                // The criteria are rebuilt from the current properties on each call. They are not
                // stored here; only ClickSearchButton saves them to the session.
                listVisiteDto = await VisiteManager.Rechercher(getCritereDto());
                // With 12 results the text is "12 Résultats". A null result formats as an empty
                // string, giving " Résultats".
                StatusMessage = string.Format("{0} Résultats", listVisiteDto?.Count);
            }

            using (var load = UserDialogs.Instance.Loading("Mise en ViewModel des visites ...", null, null, true))
            {
                load.Show();
                listVisite = new List<ElementListeVisiteViewModel>();

                // Each element gets this screen and the three managers, so actions on an element
                // can call back into NavigateVisite or SupprimerVisite. A null result gives an
                // empty list.
                listVisiteDto?.ForEach(x => listVisite.Add(new ElementListeVisiteViewModel(this, x, this.VisiteManager, this.MeubleManager, this.ContactManager)));
                // A new collection is assigned so the setter raises one change notification for
                // the whole list.
                this.ListeVisites = new ObservableCollection<ElementListeVisiteViewModel>(listVisite);
            }
        }

        /// <summary>
        /// Callers cannot await this async void method. The visit is read through the current
        /// manager. With EstOfflineActif, a copy from a fresh LocalVisiteManager takes its place
        /// when one exists, and the server copy stays otherwise.
        /// </summary>
        public async void NavigateVisite(Guid VisiteID, bool EstOfflineActif = false)
        {
            using (var load = UserDialogs.Instance.Loading("Chargement de la visite", null, null, true))
            {
                Visite visite = await VisiteManager.GetVisite(VisiteID);
                if (EstOfflineActif)
                {
                    LocalVisiteManager localVisiteManager = new LocalVisiteManager();
                    Visite visiteLocale = await localVisiteManager.GetVisite(VisiteID);
                    if (visiteLocale != null) { visite = visiteLocale; }
                }
                // With no visit found the method returns and the using block closes the loading
                // dialog.
                if (visite == null) { return; }
                Meuble meuble = visite.Meuble;

                // When the visit carries no Meuble, it is fetched by MeubleID from the Meuble
                // manager.
                if (meuble == null)
                {
                    Meuble _meuble = await MeubleManager.GetMeuble(visite.MeubleID);
                    meuble = _meuble;
                }
                // The commune must match both the Meuble's CommuneID and its postcode. It is null
                // when none matches in the cache and is passed on as null.
                CInfoCommune commune = CacheManager.Cache.LesCommunes.FirstOrDefault(x => x.ID == meuble.CommuneID && x.CodePostal == meuble.MeubCodePostal);

                // The owner is fetched only when the Meuble names one. A null fetch keeps whatever
                // Proprietaire the Meuble already had.
                if (meuble.ProprietaireID != null)
                {
                    Contact _proprietaire = await ContactManager.GetContact((Guid)meuble.ProprietaireID);
                    if (_proprietaire != null) { meuble.Proprietaire = _proprietaire; }
                }


                // VisiDonnees holds the visit's data as XML, and it is deserialized into the
                // engine's VisiteDonnees.
                VisiteDonnees visiteData = XMLHelper.DeserializeXML<VisiteDonnees>(visite.VisiDonnees);
                VisiteMoteur visiteMoteur = new VisiteMoteur();
                // InjectFrom copies properties with matching names and types from the visit. The
                // assignments that follow come after it, so the deserialized data and the loaded
                // Meuble override anything copied.
                visiteMoteur = (VisiteMoteur)visiteMoteur.InjectFrom(visite);
                visiteMoteur.Donnees = visiteData;
                visiteMoteur.Meuble = meuble;
                visiteMoteur.MeubleID = meuble.MeubleID;
                visiteMoteur.MeubleIDProvisoire = meuble.MeubleIDProvisoire;

                // Grid dispatch: Meuble2022 opens ResultatVisite2022ViewModel, CHR opens
                // ResultatVisiteCHRViewModel, the six Velo grids share ResultatVeloViewModel, and
                // any other grid or a null grid opens ResultatVisiteViewModel. Every target gets
                // the same commune and technician list.
                if (visite.VisiGrille != null)
                {

                    switch (visite.VisiGrille)
                    {
                        case Models.Enums.eGrilleVisite.Meuble2022:
                            {
                                ResultatVisite2022ViewModel resultatVisite2022 = new ResultatVisite2022ViewModel(visiteMoteur)
                                {
                                    Commune = commune,
                                    SuiviAdmin_ListeTechniciens = ListeTechniciens
                                };
                                await ApplicationViewModel.Instance.Navigate<ResultatVisite2022ViewModel>(resultatVisite2022);
                                break;
                            }
                        case Models.Enums.eGrilleVisite.CHR:
                            {
                                ResultatVisiteCHRViewModel resultatVisiteCHRViewModel = new ResultatVisiteCHRViewModel(visiteMoteur)
                                {
                                    Commune = commune,
                                    SuiviAdmin_ListeTechniciens = ListeTechniciens
                                };
                                await ApplicationViewModel.Instance.Navigate<ResultatVisiteCHRViewModel>(resultatVisiteCHRViewModel);
                                break;
                            }
                        case Models.Enums.eGrilleVisite.VeloTourisme:
                        case Models.Enums.eGrilleVisite.VeloLoueur:
                        case Models.Enums.eGrilleVisite.VeloReparateur:
                        case Models.Enums.eGrilleVisite.VeloOfficeTourisme:
                        case Models.Enums.eGrilleVisite.VeloSiteVisite:
                        case Models.Enums.eGrilleVisite.VeloRestaurant:
                            {
                                ResultatVeloViewModel resultatVelo = new ResultatVeloViewModel(visiteMoteur)
                                {
                                    Commune = commune,
                                    SuiviAdmin_ListeTechniciens = ListeTechniciens
                                };
                                await ApplicationViewModel.Instance.Navigate<ResultatVeloViewModel>(resultatVelo);
                                break;
                            }
                        default:
                            {
                                ResultatVisiteViewModel resultatvisite = new ResultatVisiteViewModel(visiteMoteur)
                                {
                                    Commune = commune,
                                    SuiviAdmin_ListeTechniciens = ListeTechniciens
                                };
                                await ApplicationViewModel.Instance.Navigate<ResultatVisiteViewModel>(resultatvisite);
                                break;
                            }
                    }
                }
                else
                {
                    ResultatVisiteViewModel resultatvisite = new ResultatVisiteViewModel(visiteMoteur)
                    {
                        Commune = commune,
                        SuiviAdmin_ListeTechniciens = ListeTechniciens
                    };
                    await ApplicationViewModel.Instance.Navigate<ResultatVisiteViewModel>(resultatvisite);
                }
            }

        }
        /// <summary>
        /// The visit is re-read by id and deleted only when it is found. The list is reloaded in
        /// both cases, and the reload is not awaited before the dialog is disposed.
        /// </summary>
        public async void SupprimerVisite(Guid idVisite)
        {
            using (var loadingSupp = UserDialogs.Instance.Loading("Suppression de la visite", null, null, true))
            {
                Visite visite = await VisiteManager.GetVisite(idVisite);
                if (visite != null)
                {
                    await VisiteManager.Supprimer(visite);
                }
                LoadVisites();
            }
        }
        #endregion

        #region Utilisation des commandes pour Xaml

        /// <summary>
        /// Bound list of results. It is only ever replaced whole, by LoadVisites.
        /// </summary>
        public ObservableCollection<ElementListeVisiteViewModel> ListeVisites
        {
            get { return _ListeVisites; }
            set { if (_ListeVisites != value) { SetProperty(ref _ListeVisites, value); } }

        }

        /// <summary>
        /// A new MvxCommand is created on each get.
        /// </summary>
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

        public IMvxCommand ClickViderCriteresCommand
        {
            get
            {
                return new MvxCommand(ClickViderCriteres);
            }
        }
        /// <summary>
        /// Clears the criteria back to their defaults and reloads. Setting IsClassementTous to true
        /// also checks all five classement boxes through its setter. The session criteria are not
        /// touched here, so the next Initialize still restores the last saved search.
        /// </summary>
        private void ClickViderCriteres()
        {

            Prestataire = "";
            Denomination = "";
            CodePostal = "";
            Commune = "";
            IsClassementTous = true;
            TerritoireSelectionne = null;
            CapaciteSelectionne = null;
            EtatVisiteSelectionnee = null;
            NatureVisiteSelectionne = null;
            TypeVisiteSelectionne = null;
            TypeDossierSelectionne = null;
            TechnicienSelectionne = null;
            VisiGrilleSelectionne = null;
            ReponseProprietaireTous = true;
            ExtraitTous = true;
            DateDebut = null;
            DateFin = null;
            LoadVisites();
        }

        public IMvxCommand ClickSearchButtonCommand
        {
            get
            {
                return new MvxCommand(ClickSearchButton);
            }
        }
        /// <summary>
        /// Saving first makes the session hold exactly the criteria this search uses.
        /// </summary>
        private void ClickSearchButton()
        {
            SaveSearch();

            LoadVisites();
        }

        /// <summary>
        /// Builds every combo source. Each one except the technicians starts with a blank entry
        /// meaning no filter, and the lists must exist before InitFromDto runs. The session must
        /// have an OrganismeID and the user an OrganismeID, or .Value throws.
        /// </summary>
        public async Task LoadCombos()
        {

            #region Territoire
            // Territories of the current organisme, plus those with an empty OrganismeId, which
            // are shown to every organisme.
            List<CInfoTerritoire> lesTerritoires = CacheManager.Cache.LesTerritoires.Where(x => (x.OrganismeId == ApplicationViewModel.Instance.Session.OrganismeID.Value) || (x.OrganismeId == Guid.Empty)).ToList();
            List<ElementListeTerritoire> listeTerritoires = new List<ElementListeTerritoire>();
            listeTerritoires.Add(new ElementListeTerritoire() { Libelle = "", TerritoireId = Guid.Empty });
            lesTerritoires.ForEach(x => listeTerritoires.Add(new ElementListeTerritoire() { Libelle = x.Nom, TerritoireId = x.ID }));
            this.ListeTerritoires = listeTerritoires;

            #endregion

            #region Capacité

            // Range(1, 10) gives 1 through 10, so the combo holds blank (0) followed by 1 to 10.
            var list = Enumerable.Range(1, 10).ToList();

            List<ElementListeCapacite> listeCapacite = new List<ElementListeCapacite>();
            listeCapacite.Add(new ElementListeCapacite() { Libelle = "", Value = 0 });
            list.ForEach(x => listeCapacite.Add(new ElementListeCapacite() { Libelle = x.ToString(), Value = x }));
            this.ListeCapacite = listeCapacite;



            #endregion

            #region État de la visite
            this.ListeEtatVisite = new List<ElementListeEtatVisite>();
            ListeEtatVisite.Add(new ElementListeEtatVisite() { Libelle = "", ValueStatutVisite = "" });
            // The enum entries from InitSelectList keep their Value as text. getCritereDto parses
            // it back to a number, and the blank "" entry fails that parse, so it sets no
            // criterion.
            EnumExtension.InitSelectList(typeof(Models.Enums.eStatutVisite)).ForEach(x => { ListeEtatVisite.Add(new ElementListeEtatVisite() { Libelle = x.Text, ValueStatutVisite = x.Value }); });

            #endregion

            #region Nature de visite
            ListeNatureVisite = new List<ElementListeNatureVisite>();
            ListeNatureVisite.Add(new ElementListeNatureVisite() { Libelle = "", ValueNatureVisite = "" });

            EnumExtension.InitSelectList(typeof(Models.Enums.eNatureVisite)).ForEach(x => { ListeNatureVisite.Add(new ElementListeNatureVisite() { Libelle = x.Text, ValueNatureVisite = x.Value }); });

            #endregion

            #region Type de visite
            ListeTypeVisite = new List<ElementListeTypeVisite>();
            ListeTypeVisite.Add(new ElementListeTypeVisite() { Libelle = "", ValueTypeVisite = "" });
            EnumExtension.InitSelectList(typeof(Models.Enums.eTypeVisite)).ForEach(x => { ListeTypeVisite.Add(new ElementListeTypeVisite() { Libelle = x.Text, ValueTypeVisite = x.Value }); });

            #endregion

            #region Type de Dossier

            ListeTypeDossier = new List<ElementListeTypeDossier>();
            ListeTypeDossier.Add(new ElementListeTypeDossier() { Libelle = "", ValueTypeDossier = "" });
            EnumExtension.InitSelectList(typeof(Models.Enums.eTypeDossier)).ForEach(x => { ListeTypeDossier.Add(new ElementListeTypeDossier() { Libelle = x.Text, ValueTypeDossier = x.Value }); });

            #endregion

            #region Technicien

            // Uses the user's OrganismeID rather than the session's one used for territories. No
            // blank entry is added, so clearing the technician means setting the selection to
            // null.
            this.ListeTechniciens = ComboBoxHelper.GetTechniciens(ApplicationViewModel.Instance.Session.User.OrganismeID.Value);
            #endregion

        }

        /// <summary>
        /// Starts each radio group on its "all" option; through its setter, IsClassementTous also
        /// checks the five classement boxes.
        /// </summary>
        public void LoadRadioButtons()
        {
            IsClassementTous = true;
            ReponseProprietaireTous = true;
            ExtraitTous = true;
        }

        /// <summary>
        /// Oui is tested before Non, so Oui wins if both are set. With neither set the result is
        /// null, which means no extract filter.
        /// </summary>
        private bool? AvecExtrait()
        {
            if (ExtraitOui) { return true; }
            if (ExtraitNon) { return false; }
            return null;
        }
        #endregion

        #region Expand Panel
        /// <summary>
        /// Drives the advanced search panel through the toggle command.
        /// </summary>
        public bool IsRechercheAvanceeExpanded
        {
            get
            {
                return _IsRechercheAvanceeExpanded;
            }
            set
            {
                if (_IsRechercheAvanceeExpanded != value)
                {
                    SetProperty(ref _IsRechercheAvanceeExpanded, value);
                }
            }
        }

        #endregion

        #region Proprietes

        [Filter("ProprietaireNom", OperateurFilter.Contains)]
        public string Prestataire
        {
            get { return _Prestataire; }
            set { if (_Prestataire != value) { SetProperty(ref _Prestataire, value); } }
        }

        [Filter("DenominationRaisonSocial", OperateurFilter.Contains)]
        public string Denomination
        {
            get { return _Denomination; }
            set { if (_Denomination != value) { SetProperty(ref _Denomination, value); } }
        }

        [Filter("CodePostal", OperateurFilter.Contains)]
        public string CodePostal
        {
            get { return _CodePostal; }
            set { if (_CodePostal != value) { SetProperty(ref _CodePostal, value); } }
        }

        [Filter("Commune", OperateurFilter.Contains)]
        public string Commune
        {
            get { return _Commune; }
            set { if (_Commune != value) { SetProperty(ref _Commune, value); } }
        }

        [Filter("NumeroDossier", OperateurFilter.Contains)]
        public string NumeroDossier
        {
            get { return _NumeroDossier; }
            set { if (_NumeroDossier != value) { SetProperty(ref _NumeroDossier, value); } }
        }

        public List<ElementListeTerritoire> ListeTerritoires
        {
            get { return _ListeTerritoires; }
            set { if (_ListeTerritoires != value) { SetProperty(ref _ListeTerritoires, value); } }
        }

    /// <summary>
    /// TerritoireID is updated before the change is raised, so anything reacting to the
    /// notification already sees it. Null maps to Guid.Empty.
    /// </summary>
    public ElementListeTerritoire TerritoireSelectionne
    {
      get { return _TerritoireSelectionne; }
      set
      {
        if (_TerritoireSelectionne != value)
        {
          if (value == null) { TerritoireID = Guid.Empty; } else { TerritoireID = value.TerritoireId; }
          SetProperty(ref _TerritoireSelectionne, value);
        }
      }
    }
        
        [Filter("TerritoireId", OperateurFilter.Equal, false)]
        Guid TerritoireID { get; set; }

        /// <summary>
        /// Derived from the selection: null when nothing is selected, and the blank entry gives
        /// Guid.Empty. It raises no notification of its own.
        /// </summary>
        [Filter("TerritoireID", OperateurFilter.Equal, false)]
        public Guid? TerritoireIdSelectionne 
        {
          get { return TerritoireSelectionne?.TerritoireId; }
        }

        /// <summary>
        /// Cascades to the five boxes: true checks all of them and false unchecks all of them. Each
        /// child setter then updates this flag through the backing field.
        /// </summary>
        public bool IsClassementTous
        {
            get { return _IsClassementTous; }
            set
            {
                if (_IsClassementTous != value)
                {
                    SetProperty(ref _IsClassementTous, value);
                    IsClassement1 = value;
                    IsClassement2 = value;
                    IsClassement3 = value;
                    IsClassement4 = value;
                    IsClassement5 = value;
                }

            }
        }

        /// <summary>
        /// Unchecking clears Tous through the backing field, so its cascading setter does not run
        /// and the other boxes keep their state. Example: with all five checked, unchecking 3 sets
        /// Tous to false while 1, 2, 4 and 5 stay checked; checking 3 again makes all five true, so
        /// Tous becomes true.
        /// </summary>
        public bool IsClassement1
        {
            get { return _IsClassement1; }
            set
            {
                if (_IsClassement1 != value)
                {
                    SetProperty(ref _IsClassement1, value);
                    if (!value) { _IsClassementTous = false; RaisePropertyChanged(() => IsClassementTous); }
                    if (IsClassement1 && IsClassement2 && IsClassement3 && IsClassement4 && IsClassement5) { _IsClassementTous = true; RaisePropertyChanged(() => IsClassementTous); }

                }
            }
        }

        /// <summary>
        /// Same rules as IsClassement1 for box 2.
        /// </summary>
        public bool IsClassement2
        {
            get { return _IsClassement2; }
            set
            {
                if (_IsClassement2 != value)
                {
                    SetProperty(ref _IsClassement2, value);
                    if (!value) { _IsClassementTous = false; RaisePropertyChanged(() => IsClassementTous); }
                    if (IsClassement1 && IsClassement2 && IsClassement3 && IsClassement4 && IsClassement5) { _IsClassementTous = true; RaisePropertyChanged(() => IsClassementTous); }

                }
            }
        }

        /// <summary>
        /// Same rules as IsClassement1 for box 3.
        /// </summary>
        public bool IsClassement3
        {
            get { return _IsClassement3; }
            set
            {
                if (_IsClassement3 != value)
                {
                    SetProperty(ref _IsClassement3, value);
                    if (!value) { _IsClassementTous = false; RaisePropertyChanged(() => IsClassementTous); }
                    if (IsClassement1 && IsClassement2 && IsClassement3 && IsClassement4 && IsClassement5) { _IsClassementTous = true; RaisePropertyChanged(() => IsClassementTous); }

                }
            }
        }

        /// <summary>
        /// Same rules as IsClassement1 for box 4.
        /// </summary>
        public bool IsClassement4
        {
            get { return _IsClassement4; }
            set
            {
                if (_IsClassement4 != value)
                {
                    SetProperty(ref _IsClassement4, value);
                    if (!value) { _IsClassementTous = false; RaisePropertyChanged(() => IsClassementTous); }
                    if (IsClassement1 && IsClassement2 && IsClassement3 && IsClassement4 && IsClassement5) { _IsClassementTous = true; RaisePropertyChanged(() => IsClassementTous); }

                }
            }
        }

        /// <summary>
        /// Same rules as IsClassement1 for box 5.
        /// </summary>
        public bool IsClassement5
        {
            get { return _IsClassement5; }
            set
            {
                if (_IsClassement5 != value)
                {
                    SetProperty(ref _IsClassement5, value);
                    if (!value) { _IsClassementTous = false; RaisePropertyChanged(() => IsClassementTous); }
                    if (IsClassement1 && IsClassement2 && IsClassement3 && IsClassement4 && IsClassement5) { _IsClassementTous = true; RaisePropertyChanged(() => IsClassementTous); }

                }
            }
        }

        public List<ElementListeCapacite> ListeCapacite
        {
            get { return _ListeCapacite; }
            set { if (_ListeCapacite != value) { SetProperty(ref _ListeCapacite, value); } }
        }

        /// <summary>
        /// Built lazily on first get with three fixed entries valued 0, 1 and 2. There is no blank
        /// entry and no setter, so a null selection is the only way to mean no grid filter.
        /// </summary>
        public List<ElementListeVisiGrille> ListeVisiGrille
        {
            get
            {
                if (_ListeVisiGrille == null)
                {
                    _ListeVisiGrille = new List<ElementListeVisiGrille>();
                    _ListeVisiGrille.Add(new ElementListeVisiGrille() { Libelle = "Grille meublés (Classement 2011)", Value = 0 });
                    _ListeVisiGrille.Add(new ElementListeVisiGrille() { Libelle = "Grille meublés (Classement 2022)", Value = 1 });
                    _ListeVisiGrille.Add(new ElementListeVisiGrille() { Libelle = "Grille CHR", Value = 2 });
                }
                return _ListeVisiGrille;
            }
        }

        /// <summary>
        /// Its Value goes into CritereVisiteGrille, and restoring matches the saved value against
        /// these 0 to 2 entries.
        /// </summary>
        public ElementListeVisiGrille VisiGrilleSelectionne
        {
            get { return _VisiGrilleSelectionne; }
            set { if (_VisiGrilleSelectionne != value) { SetProperty(ref _VisiGrilleSelectionne, value); } }
        }

        public ElementListeCapacite CapaciteSelectionne
        {
            get { return _CapaciteSelectionne; }
            set { if (_CapaciteSelectionne != value) { SetProperty(ref _CapaciteSelectionne, value); } }
        }

        /// <summary>
        /// Null when no capacity is selected, while the blank entry gives 0.
        /// </summary>
        [Filter("VisiCapaciteDemandee", OperateurFilter.Equal, true)]
        public int? CapaciteValueSelectionne { get { return CapaciteSelectionne?.Value; } }

        /// <summary>
        /// Null when no grid is selected.
        /// </summary>
        [Filter("VisiGrilleSelectionne", OperateurFilter.Equal, true)]
        public int? VisiGrilleValueSelectionne { get { return VisiGrilleSelectionne?.Value; } }

        /// <summary>
        /// Text typed or restored with the short date pattern; the DTO gets ToFrenchDate of it.
        /// </summary>
        [Filter("DateDebut", OperateurFilter.Equal, true)]
        public string DateDebut
        {
            get { return _DateDebut; }
            set { if (_DateDebut != value) { SetProperty(ref _DateDebut, value); } }
        }

        [Filter("DateFin", OperateurFilter.Equal, true)]
        public string DateFin
        {
            get { return _DateFin; }
            set { if (_DateFin != value) { SetProperty(ref _DateFin, value); } }
        }

        public List<ElementListeEtatVisite> ListeEtatVisite
        {
            get { return _ListeEtatVisite; }
            set { if (_ListeEtatVisite != value) { SetProperty(ref _ListeEtatVisite, value); } }
        }

        public ElementListeEtatVisite EtatVisiteSelectionnee
        {
            get { return _EtatVisiteSelectionnee; }
            set { if (_EtatVisiteSelectionnee != value) { SetProperty(ref _EtatVisiteSelectionnee, value); } }
        }
        /// <summary>
        /// Null without a selection, and "" for the blank entry.
        /// </summary>
        [Filter("VisiEtat", OperateurFilter.Equal, true)]
        public string StatutEtatVisiteSelectionne { get { return EtatVisiteSelectionnee?.ValueStatutVisite; } }

        public List<ElementListeNatureVisite> ListeNatureVisite
        {
            get { return _ListeNatureVisite; }
            set { if (_ListeNatureVisite != value) { SetProperty(ref _ListeNatureVisite, value); } }
        }

        public ElementListeNatureVisite NatureVisiteSelectionne
        {
            get { return _NatureVisiteSelectionne; }
            set { if (_NatureVisiteSelectionne != value) { SetProperty(ref _NatureVisiteSelectionne, value); } }
        }

        /// <summary>
        /// Null without a selection, and "" for the blank entry.
        /// </summary>
        [Filter("NatureVisite", OperateurFilter.Equal, true)]
        public string ValueNatureSelectionnee { get { return NatureVisiteSelectionne?.ValueNatureVisite; } }

        public List<ElementListeTypeVisite> ListeTypeVisite
        {
            get { return _ListeTypeVisite; }
            set { if (_ListeTypeVisite != value) { SetProperty(ref _ListeTypeVisite, value); } }
        }

        public ElementListeTypeVisite TypeVisiteSelectionne
        {
            get { return _TypeVisiteSelectionne; }
            set { if (_TypeVisiteSelectionne != value) { SetProperty(ref _TypeVisiteSelectionne, value); } }
        }

        /// <summary>
        /// Null without a selection, and "" for the blank entry.
        /// </summary>
        [Filter("TypeVisite", OperateurFilter.Equal, true)]
        public string ValueTypeVisiteSelectionnee { get { return TypeVisiteSelectionne?.ValueTypeVisite; } }

        public List<ElementListeTypeDossier> ListeTypeDossier
        {
            get { return _ListeTypeDossier; }
            set { if (_ListeTypeDossier != value) { SetProperty(ref _ListeTypeDossier, value); } }
        }

        /// <summary>
        /// Read by getCritereDto as a number parsed from ValueTypeDossier.
        /// </summary>
        public ElementListeTypeDossier TypeDossierSelectionne
        {
            get { return _TypeDossierSelectionne; }
            set { if (_TypeDossierSelectionne != value) { SetProperty(ref _TypeDossierSelectionne, value); } }
        }

        /// <summary>
        /// Setting this does not clear Oui, Non or NonRenseignee. The criterion comes only from
        /// those three flags, through GetCritreReponse.
        /// </summary>
        public bool ReponseProprietaireTous
        {
            get { return _ReponseProprietaireTous; }
            set
            {
                if (_ReponseProprietaireTous != value)
                {
                    SetProperty(ref _ReponseProprietaireTous, value);
                }
            }
        }

        [Filter("ReponseProprietaireOui", OperateurFilter.Equal, true)]
        public bool ReponseProprietaireOui
        {
            get { return _ReponseProprietaireOui; }
            set
            {
                if (_ReponseProprietaireOui != value) { SetProperty(ref _ReponseProprietaireOui, value); }
            }
        }

        [Filter("ReponseProprietaireNon", OperateurFilter.Equal, true)]
        public bool ReponseProprietaireNon
        {
            get { return _ReponseProprietaireNon; }
            set
            {
                if (_ReponseProprietaireNon != value) { SetProperty(ref _ReponseProprietaireNon, value); }
            }
        }

        [Filter("ReponseProprietaireNonRenseignee", OperateurFilter.Equal, true)]
        public bool ReponseProprietaireNonRenseignee
        {
            get { return _ReponseProprietaireNonRenseignee; }
            set
            {
                if (_ReponseProprietaireNonRenseignee != value) { SetProperty(ref _ReponseProprietaireNonRenseignee, value); }
            }
        }

        /// <summary>
        /// As with ReponseProprietaireTous, this flag is not read when building criteria;
        /// AvecExtrait looks only at Oui and Non.
        /// </summary>
        public bool ExtraitTous
        {
            get { return _ExtraitTous; }
            set
            {
                if (_ExtraitTous != value)
                {
                    SetProperty(ref _ExtraitTous, value);

                }

            }
        }

        [Filter("ExtraitOui", OperateurFilter.Equal, true)]
        public bool ExtraitOui
        {
            get { return _ExtraitOui; }
            set
            {
                if (_ExtraitOui != value) { SetProperty(ref _ExtraitOui, value); }
            }
        }

        [Filter("ExtraitNon", OperateurFilter.Equal, true)]
        public bool ExtraitNon
        {
            get { return _ExtraitNon; }
            set
            {
                if (_ExtraitNon != value) { SetProperty(ref _ExtraitNon, value); }
            }
        }


        public List<ComboBoxHelper.ElementListeTechnicien> ListeTechniciens
        {
            get { return _ListeTechniciens; }
            set { if (_ListeTechniciens != value) { SetProperty(ref _ListeTechniciens, value); } }
        }
        public ComboBoxHelper.ElementListeTechnicien TechnicienSelectionne
        {
            get { return _TechnicienSelectionne; }
            set { if (_TechnicienSelectionne != value) { SetProperty(ref _TechnicienSelectionne, value); } }
        }

        [Filter("Technicien", OperateurFilter.Equal, true)]
        public string ValueTechnicienSelectionnee { get { return TechnicienSelectionne?.TechnicienId.ToString(); } }
        #endregion

        #region Part DTO

        /// <summary>
        /// Requires LoadCombos to have run, since every lookup below searches its lists; a
        /// selection not found in a list becomes null. Technician and territory ids are parsed with
        /// new Guid, which throws on text that is not a Guid.
        /// </summary>
        public void InitFromDto(CriteresVisite criteres)
        {

            Denomination = criteres.CritereDenomination;

            Prestataire = criteres.CriterePrestataire;
            CodePostal = criteres.CritereCodePostal;
            Commune = criteres.CritereCommune;

            // A null extract criterion means "all". Otherwise true sets Oui and clears Non, and
            // false does the reverse.
            ExtraitTous = (criteres.CritereExtrait == null);

            if (criteres.CritereExtrait != null)
            {
                ExtraitOui = (bool)criteres.CritereExtrait;
                ExtraitNon = !(bool)criteres.CritereExtrait;
            }

            if (criteres.CritereTechnicien != null) { TechnicienSelectionne = ListeTechniciens.FirstOrDefault(x => x.TechnicienId == new Guid(criteres.CritereTechnicien)); }

            if (criteres.CritereTerritoire != null) { TerritoireSelectionne = ListeTerritoires.FirstOrDefault(x => x.TerritoireId == new Guid(criteres.CritereTerritoire)); }

            // A null capacity matches no entry and leaves the selection null, while 0 selects the
            // blank entry.
            CapaciteSelectionne = ListeCapacite.FirstOrDefault(x => x.Value == criteres.CritereCapacite);

            VisiGrilleSelectionne = ListeVisiGrille.FirstOrDefault(x => x.Value == criteres.CritereVisiteGrille);

            // Dates are formatted with the current culture's short date pattern. Each one is set
            // only when present, so a missing date keeps the field's current value.
            if (criteres.CritereDateDebut != null) { DateDebut = criteres.CritereDateDebut != null ? ((DateTime)criteres.CritereDateDebut).ToString("d") : null; }

            if (criteres.CritereDateFin != null) { DateFin = criteres.CritereDateFin != null ? ((DateTime)criteres.CritereDateFin).ToString("d") : null; }

            NumeroDossier = criteres.CritereNumeroDossier;

            #region Natures de visualisations

            // Compared as text, so a stored number selects the entry whose Value string equals its
            // ToString.
            NatureVisiteSelectionne = ListeNatureVisite.FirstOrDefault(x => (x.ValueNatureVisite == criteres.CritereNature.ToString()));

            #endregion

            #region Types de visualisations

            TypeVisiteSelectionne = ListeTypeVisite.FirstOrDefault(x => (x.ValueTypeVisite == criteres.CritereType.ToString()));

            #endregion

            #region Types de Dossier

            TypeDossierSelectionne = ListeTypeDossier.FirstOrDefault(x => (x.ValueTypeDossier == criteres.CritereDossier.ToString()));

            #endregion

            #region Statuts de visualisations

            EtatVisiteSelectionnee = ListeEtatVisite.FirstOrDefault(x => (x.ValueStatutVisite == criteres.CritereEtat.ToString()));

            #endregion


            // A null answer criterion means "all". Otherwise exactly one of the three flags
            // matches the enum value.
            ReponseProprietaireTous = (criteres.CritereReponseProprietaire == null);

            if (criteres.CritereReponseProprietaire != null)
            {
                ReponseProprietaireOui = ((Models.Enums.eCritereReponse)criteres.CritereReponseProprietaire == Models.Enums.eCritereReponse.Oui);
                ReponseProprietaireNon = ((Models.Enums.eCritereReponse)criteres.CritereReponseProprietaire == Models.Enums.eCritereReponse.Non);
                ReponseProprietaireNonRenseignee = ((Models.Enums.eCritereReponse)criteres.CritereReponseProprietaire == Models.Enums.eCritereReponse.NonRenseignee);
            }

        }

        private void SaveSearch()
        {
            // Stores a freshly built DTO, equal in content to the one the following LoadVisites
            // builds.
            ApplicationViewModel.Instance.Session.RechercheVisite = getCritereDto();

        }


        /// <summary>
        /// Tested in the order Oui, Non, then NonRenseignee, so the first flag set decides. With
        /// none set the result is null and no answer filter is sent.
        /// </summary>
        private Models.Enums.eCritereReponse? GetCritreReponse()
        {
            if (ReponseProprietaireOui) { return Models.Enums.eCritereReponse.Oui; }
            if (ReponseProprietaireNon) { return Models.Enums.eCritereReponse.Non; }
            if (_ReponseProprietaireNonRenseignee) { return Models.Enums.eCritereReponse.NonRenseignee; }
            return null;
        }

        /// <summary>
        /// Récupérère un DTO avec les critère renseignés dans les filtres
        /// </summary>
        /// <returns></returns>
        private CriteresVisite getCritereDto()
        {

            // The organisme comes from CurrentOrganismeID, not from the session's OrganismeID used
            // for territories. Only Prestataire and Denomination are trimmed. The territory is
            // sent as Guid text, so the blank entry sends Guid.Empty as text.
            CriteresVisite criteres = new CriteresVisite
            {
                OrganismeID = ApplicationViewModel.Instance.CurrentOrganismeID,
                CriterePrestataire = Prestataire?.Trim(),
                CritereDenomination = Denomination?.Trim(),
                CritereExtrait = AvecExtrait(),
                CritereTechnicien = TechnicienSelectionne?.TechnicienId.ToString(),
                CritereCodePostal = CodePostal,
                CritereCommune = Commune,
                CritereTerritoire = TerritoireSelectionne?.TerritoireId.ToString(),
                CritereCapacite = CapaciteSelectionne?.Value,
                CritereVisiteGrille = VisiGrilleSelectionne?.Value,
                CritereDateDebut = DateDebut.ToFrenchDate(),
                CritereDateFin = DateFin.ToFrenchDate(),
                CritereNumeroDossier = NumeroDossier,
                CritereReponseProprietaire = GetCritreReponse(),
            };

            // A null or blank selection fails TryParse and leaves the criterion at its default.
            // For example, a ValueNatureVisite of "3" sets CritereNature to 3.
            if (Int64.TryParse(NatureVisiteSelectionne?.ValueNatureVisite, out long natureVisite)) { criteres.CritereNature = natureVisite; }
            if (Int64.TryParse(TypeVisiteSelectionne?.ValueTypeVisite, out long typeVisite)) { criteres.CritereType = typeVisite; }
            if (Int64.TryParse(TypeDossierSelectionne?.ValueTypeDossier, out long typeDossier)) { criteres.CritereDossier = typeDossier; }
            if (Int64.TryParse(EtatVisiteSelectionnee?.ValueStatutVisite, out long etatVisite)) { criteres.CritereEtat = etatVisite; }

            return criteres;
        }


        #endregion

        #region Classes Métiers

        /// <summary>
        /// Combo item types: Libelle is the displayed text and the other property is the value read
        /// into the criteria.
        /// </summary>
        public class ElementListeTerritoire
        {
            public string Libelle { get; set; }
            public Guid TerritoireId { get; set; }
        }

        public class ElementListeCapacite
        {
            public string Libelle { get; set; }
            public int Value { get; set; }
        }

        /// <summary>
        /// Its Value (0 to 2) is sent as CritereVisiteGrille.
        /// </summary>
        public class ElementListeVisiGrille
        {
            public string Libelle { get; set; }
            public int Value { get; set; }
        }

        /// <summary>
        /// The string values hold enum numbers as text and are parsed back to long by
        /// getCritereDto.
        /// </summary>
        public class ElementListeEtatVisite
        {
            public string Libelle { get; set; }
            public string ValueStatutVisite { get; set; }
        }

        public class ElementListeNatureVisite
        {
            public string Libelle { get; set; }
            public string ValueNatureVisite { get; set; }
        }

        public class ElementListeTypeVisite
        {
            public string Libelle { get; set; }
            public string ValueTypeVisite { get; set; }
        }

        public class ElementListeTypeDossier
        {
            public string Libelle { get; set; }
            public string ValueTypeDossier { get; set; }
        }


        #endregion

    }
}
