/*
 * Drives the detail screen for a single contact: the edit form, its linked establishments and,
 * when online with billing access, its invoices. Initialize loads the picker lists, the linked
 * establishments and the invoices in a fixed order, then builds the tab headers. Most bound
 * properties read and write fields of the shared Business contact directly, and their setters
 * raise change notifications for the values derived from them. Saving normalises the name and
 * phone numbers, stores the contact through the contact manager, then reloads the establishments
 * and rebuilds the tabs. The contact, establishment and visit managers are local or API
 * implementations depending on the application mode, while the billing manager is always the API
 * one.
 */
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.DTO;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Mobile.Core.Attributes;
using Jalvoto.Glam.Mobile.Core.Extension;
using Jalvoto.Glam.Mobile.Core.Helpers;
using Jalvoto.Glam.Mobile.Core.Services.Manager;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Facturation;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesMeubles;
using MvvmCross.Commands;

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesProprietaires
{
    /// <summary>
    /// Bound properties read through Business rather than through cached copies, so they follow
    /// whichever Contact object Business currently holds, including the one returned by a save.
    /// </summary>
    [NavigationAttribute("Jalvoto.Glam.Mobile.Forms.Navigation.LesProprietaires.LesProprietairesDetailView")]
    public class LesProprietairesDetailViewModel : BaseViewModel<Contact>
    {

        #region "FACTURE"
        /// <summary>
        /// Backing field for the invoice rows; it stays null until InitListeFactureAsync has run,
        /// which Initialize only does online.
        /// </summary>
        private ObservableCollection<FactureListItem> _ListeFactures;

        /// <summary>
        /// Fetches the invoices matching GetCritereFacture and wraps each one in a FactureListItem
        /// that gets this view model and the billing manager. A null result becomes an empty
        /// collection. A new collection is always assigned, so the binding is notified even when
        /// the rows are the same.
        /// </summary>
        public async Task InitListeFactureAsync()
        {


            List<FactureListDTO> monTmpListe = await this.ApiFacturationManager.GetList(GetCritereFacture());

            ObservableCollection<FactureListItem> listTmp = new();

            if (monTmpListe != null)
            {
                monTmpListe.ForEach(x => listTmp.Add(new FactureListItem(this, x, this.ApiFacturationManager)));
            }

            ListeFactures = listTmp;

        }

        /// <summary>
        /// The setter compares references only, so only assigning a different collection raises a
        /// notification.
        /// </summary>
        public ObservableCollection<FactureListItem> ListeFactures
        {
            get { return _ListeFactures; }
            set
            {
                if (_ListeFactures != value)
                {
                    _ListeFactures = value;
                    RaisePropertyChanged(() => ListeFactures);
                }
            }
        }

        /// <summary>
        /// Filters by the current contact's id and uses the session's organisme id both as the
        /// owning organisme and as the visiting organisme.
        /// </summary>
        private CriteresFacture GetCritereFacture()
        {
            CriteresFacture crit = new CriteresFacture()
            {
                ClientId = Business.ContactID,

                OrganismeID = ApplicationViewModel.Instance.Session.OrganismeID,
                OrganismeIDVisite = ApplicationViewModel.Instance.Session.OrganismeID
            };
            return crit;
        }

        /// <summary>
        /// Each read of the getter builds a new command. SafeExecuteAsync receives the label
        /// "Ajouter" along with the action.
        /// </summary>
        public IMvxCommand Ajouter
        {
            get
            {
                return new MvxAsyncCommand(() => SafeExecuteAsync(async () =>
                {
                    await this.onAjouter();
                }, "Ajouter"));
            }
        }

        /// <summary>
        /// Prepares an unsaved invoice dated now for this contact and opens the invoice screen with
        /// it. The organisme comes from the session user, not from the session itself as in the
        /// search criteria.
        /// </summary>
        private async Task onAjouter()
        {
            FactureDTO facture = new FactureDTO
            {
                FactDate = System.DateTime.Now,
                OrganismeID = ApplicationViewModel.Instance.Session.User.OrganismeID,
                ClientID = this.Business.ContactID,
                Contact = this.Business
            };
            await ApplicationViewModel.Instance.Navigate<FactureViewModel, FactureDTO>(facture);
        }
        #endregion
        /// <summary>
        /// These are assigned only in the constructor. In local mode the API instances created
        /// first are replaced by local ones.
        /// </summary>
        private readonly IContactManager ContactManager;
        private readonly IMeubleManager MeubleManager;
        private readonly IVisiteManager VisiteManager;
        private readonly ApiFacturationManager ApiFacturationManager;
        /// <summary>
        /// Tracks whether the Informations tab is selected; Initialize and
        /// SelectInformationsCommand both set it to true.
        /// </summary>
        private bool _IsInformationsSelected;
        public LesProprietairesDetailViewModel()
        {
            var test = this.Business;
            ContactManager = new ApiContactManager();
            MeubleManager = new ApiMeubleManager();
            VisiteManager = new ApiVisiteManager();
            ApiFacturationManager = new ApiFacturationManager();



            // Only the contact, establishment and visit managers switch to local storage;
            // ApiFacturationManager stays the API one because invoices are only loaded online.
            if (ApplicationViewModel.Instance.IsLocal)
            {
                ContactManager = new LocalContactManager();
                MeubleManager = new LocalMeubleManager();
                VisiteManager = new LocalVisiteManager();
            }
        }

        /// <summary>
        /// The order matters. InitCreation must run before LoadPays so that a new contact's default
        /// "FR" country is found as the selected country. InitCommune runs last because it depends
        /// on PaysSelectionne.
        /// </summary>
        public async override Task Initialize()
        {
            await base.Initialize();

            // Makes the Informations tab the active one each time the screen initialises.
            IsInformationsSelected = true;
            InitCreation();
            LoadTitres();
            LoadPays();
            LoadGrilleTarifaires();
            LoadTechniciens();
            await ChargerMeubles();
            // Invoices are fetched only online, which matches the condition under which
            // ConstruireOnglet adds the Factures tab.
            if (!ApplicationViewModel.Instance.IsLocal)
            {
                await this.InitListeFactureAsync();
            }
            ConstruireOnglet();

            if (this.PaysSelectionne?.PaysId == "FR")
            {
                InitCommune();
            }
        }

        /// <summary>
        /// Every tab carries the same flag, which is true only when all three required checks pass.
        /// The Factures tab is added as a third tab only with billing access and when not in local
        /// mode. Calling this again replaces the tab set, which is why a save calls it after the
        /// required fields may have changed.
        /// </summary>
        private void ConstruireOnglet()
        {

            bool required = this.IsRequiredTypeSet && this.IsRequiredRaisonSocialeSet && this.IsRequiredNomSet;
            Tuple<string, bool> ongletInformations = new Tuple<string, bool>("Informations", required);

            Tuple<string, bool> ongletEtablissements = new Tuple<string, bool>("Établissement(s)", required);
            Tuple<string, bool> ongletFactures = new Tuple<string, bool>("Factures", required);


            List<Tuple<string, bool>> listeOnglets = new List<Tuple<string, bool>>
                                                                                {
                                                                                    ongletInformations,
                                                                                    ongletEtablissements,


                                                                                };
            if (ApplicationViewModel.Instance.AccesFacturation && !ApplicationViewModel.Instance.IsLocal)
            {
                listeOnglets.Add(ongletFactures);
            }

            InitOnglets(listeOnglets);
        }

        /// <summary>
        /// Uses the same condition as the Factures tab in ConstruireOnglet, so the invoice list is
        /// shown exactly when that tab exists.
        /// </summary>
        public bool ListeFactureVisible
        {
            get { return (ApplicationViewModel.Instance.AccesFacturation && !ApplicationViewModel.Instance.IsLocal); }
        }

        /// <summary>
        /// A contact with no id and no provisional id is treated as new and defaults to the country
        /// "FR". An existing contact keeps its country.
        /// </summary>
        private void InitCreation()
        {

            if ((this.Business.ContactID == Guid.Empty))
            {
                if (this.Business.ContactIDProvisoire == null)
                {

                    this.Business.PaysID = "FR";

                }
            }
        }

        /// <summary>
        /// Starts the commune picker with at most one entry, the contact's current commune, looked
        /// up by both commune id and postal code. If nothing matches, the list stays empty and no
        /// commune is selected.
        /// </summary>
        private void InitCommune()
        {
            this.ListeCommuneFiltrees = new List<ComboBoxHelper.ElementListeCommune>();
            if (!string.IsNullOrEmpty(Business.CommuneID))
            {
                CommuneSelectionnee = ComboBoxHelper.GetCommunes().FirstOrDefault(x => x.CommuneID == this.Business.CommuneID && x.CodePostalID == this.Business.ContCodePostal);
                if (CommuneSelectionnee != null)
                {
                    ListeCommuneFiltrees.Add(CommuneSelectionnee);
                }

            }
        }

        /// <summary>
        /// Requires the session user's OrganismeID to have a value; the cast to Guid throws when it
        /// is null.
        /// </summary>
        public void LoadTechniciens()
        {

            ListeTechniciens = ComboBoxHelper.GetTechniciens((Guid)ApplicationViewModel.Instance.Session.User.OrganismeID);
        }

        public void LoadGrilleTarifaires()
        {

            ListeGrilleTarifaires = ComboBoxHelper.GetGrillesTarifaire();
        }

        /// <summary>
        /// Assigning ListePays notifies PaysSelectionne. The explicit assignment then runs the
        /// PaysSelectionne setter while its backing field is still null, so the contact's commune
        /// fields are kept.
        /// </summary>
        public void LoadPays()
        {

            ListePays = ComboBoxHelper.GetPays();

            PaysSelectionne = ListePays.FirstOrDefault(x => x.PaysId == Business.PaysID);
        }
        public void LoadTitres()
        {

            ListeTitres = ComboBoxHelper.GetTitres();
        }

        /// <summary>
        /// Normalises the data before storing it: the name is uppercased and all spaces are removed
        /// from both phone numbers, in online and offline mode alike. For example, a mobile number
        /// entered as "06 12 34 56 78" is stored as "0612345678".
        /// </summary>
        public async Task SaveProprietaire()
        {
            try
            {
                ApplicationViewModel.Instance.BusyContent = "Enregistrement en cours ...";
                //PERF #34140 - La normalisation du nom et tel doit être faite aussi si on est offline 
                if (Business.ContNom != null)
                {
                    Business.ContNom = Business.ContNom.ToUpper();
                }
                if (this.Business.ContPortable != null)
                {
                    this.Business.ContPortable = this.Business.ContPortable.Replace(" ", "");
                }
                if (this.Business.ContTelephone != null)
                {
                    this.Business.ContTelephone = this.Business.ContTelephone.Replace(" ", "");
                }

                // Business is replaced by the object the manager returns, and IsMajEnCours is
                // cleared only after that call succeeds. SaveBusiness relies on this flag.
                Business = await this.ContactManager.Enregistrer(this.Business);
                IsMajEnCours = false;

                ApplicationViewModel.Instance.BusyContent = null;
                UserDialogsExtensions.Toast("Enregistrement effectué", UserDialogsExtensions.eToastType.Ok);

            }
            catch (Exception ex)
            {
                ApplicationViewModel.Instance.TraiterException(ex, true);

            }

        }

        /// <summary>
        /// This property and the two below act as radio buttons over ContType. Setting one to false
        /// does nothing, and only a true value writes the type and re-evaluates IsRequiredTypeSet.
        /// </summary>
        public bool IsProprietaireChecked
        {
            get
            {
                return this.Business.ContType.GetValueOrDefault() == eTypeContact.Proprietaire;
            }
            set
            {
                if (value)
                {
                    this.Business.ContType = eTypeContact.Proprietaire;
                    RaisePropertyChanged(() => IsRequiredTypeSet);
                }
            }
        }
        public bool IsMandataireChecked
        {
            get
            {
                return this.Business.ContType.GetValueOrDefault() == eTypeContact.Mandataire;
            }
            set
            {
                if (value)
                {
                    this.Business.ContType = eTypeContact.Mandataire;
                    RaisePropertyChanged(() => IsRequiredTypeSet);
                }
            }
        }
        public bool isResponsableChecked
        {
            get
            {
                return this.Business.ContType.GetValueOrDefault() == eTypeContact.Responsable;
            }
            set
            {
                if (value)
                {
                    this.Business.ContType = eTypeContact.Responsable;
                    RaisePropertyChanged(() => IsRequiredTypeSet);
                }
            }
        }

        public bool? Prospect
        {
            get
            {
                return this.Business.ContProspect;
            }
            set
            {
                if (Business.ContProspect != value)
                {
                    Business.ContProspect = value;
                    RaisePropertyChangedWithTrace(() => Prospect);
                }
            }
        }

        /// <summary>
        /// Joins company name, uppercased surname and first name, then trims the result. With no
        /// company, a surname "abc" and a first name "De", it gives "ABC De". When all three are
        /// empty it gives an empty string.
        /// </summary>
        public string NomProprietaire
        {
            get
            {
                return $"{this.Business.ContRaisonSociale} {this.Business.ContNom?.ToUpper()} {this.Business.ContPrenom}".Trim();
            }
        }
        /// <summary>
        /// The getter shows the surname uppercased but the setter stores it as typed;
        /// SaveProprietaire uppercases it when saving. A change refreshes every value built from
        /// the name, including both required-field checks.
        /// </summary>
        public string Nom
        {
            get
            {
                return this.Business.ContNom?.ToUpper();
            }
            set
            {
                if (Business.ContNom != value)
                {
                    Business.ContNom = value;
                    RaisePropertyChangedWithTrace(() => Nom);
                    RaisePropertyChangedWithTrace(() => NomProprietaire);
                    RaisePropertyChangedWithTrace(() => Titre);
                    RaisePropertyChanged(() => IsRequiredNomSet);
                    RaisePropertyChanged(() => IsRequiredRaisonSocialeSet);
                }
            }
        }

        public string Prenom
        {
            get
            {
                return this.Business.ContPrenom;
            }
            set
            {
                if (Business.ContPrenom != value)
                {
                    Business.ContPrenom = value;
                    RaisePropertyChangedWithTrace(() => Prenom);
                    RaisePropertyChangedWithTrace(() => NomProprietaire);
                    RaisePropertyChangedWithTrace(() => Titre);
                }
            }
        }

        public string Portable
        {
            get
            {
                return this.Business.ContPortable;
            }
            set
            {
                if (Business.ContPortable != value)
                {
                    Business.ContPortable = value;
                    RaisePropertyChangedWithTrace(() => Portable);
                }
            }
        }

        /// <summary>
        /// The company name feeds Titre and both required-field checks, so those are refreshed when
        /// it changes.
        /// </summary>
        public string RaisonSociale
        {
            get
            {
                return this.Business.ContRaisonSociale;
            }
            set
            {
                if (Business.ContRaisonSociale != value)
                {
                    Business.ContRaisonSociale = value;
                    RaisePropertyChangedWithTrace(() => RaisonSociale);
                    RaisePropertyChangedWithTrace(() => Titre);
                    RaisePropertyChanged(() => IsRequiredNomSet);
                    RaisePropertyChanged(() => IsRequiredRaisonSocialeSet);
                }
            }
        }

        public string CommNom
        {
            get
            {
                return Business.ContCommNom;
            }
            set
            {
                if (Business.ContCommNom != value)
                {
                    Business.ContCommNom = value;
                    RaisePropertyChangedWithTrace(() => CommNom);
                }
            }
        }



        /// <summary>
        /// The French commune picker and the free-text commune field are shown alternately,
        /// depending on whether the selected country is "FR".
        /// </summary>
        public bool CommuneFranceVisible
        {
            get
            {
                return this.PaysSelectionne?.PaysId == "FR";
            }
        }

        public bool CommuneEtrangerVisible
        {
            get
            {
                return !this.CommuneFranceVisible;
            }
        }


        public string NomEtablissement
        {
            get
            {
                return this.Business.ContNomEtablissement;
            }
            set
            {
                if (Business.ContNomEtablissement != value)
                {
                    Business.ContNomEtablissement = value;
                    RaisePropertyChangedWithTrace(() => NomEtablissement);
                }
            }
        }
        public string Rue
        {
            get
            {
                return this.Business.ContAdresse1;
            }
            set
            {
                if (Business.ContAdresse1 != value)
                {
                    Business.ContAdresse1 = value;
                    RaisePropertyChangedWithTrace(() => Rue);
                }
            }
        }

        public string Complement
        {
            get
            {
                return this.Business.ContAdresse2;
            }
            set
            {
                if (Business.ContAdresse2 != value)
                {
                    Business.ContAdresse2 = value;
                    RaisePropertyChangedWithTrace(() => Complement);
                }
            }
        }

        public string Cedex
        {
            get
            {
                return this.Business.ContCedex;
            }
            set
            {
                if (Business.ContCedex != value)
                {
                    Business.ContCedex = value;
                    RaisePropertyChangedWithTrace(() => Cedex);
                }
            }
        }

        public string Telephone
        {
            get
            {
                return this.Business.ContTelephone;
            }
            set
            {
                if (Business.ContTelephone != value)
                {
                    Business.ContTelephone = value;
                    RaisePropertyChangedWithTrace(() => Telephone);
                }
            }
        }

        public string Email
        {
            get
            {
                return this.Business.ContEmail;
            }
            set
            {
                if (Business.ContEmail != value)
                {
                    Business.ContEmail = value;
                    RaisePropertyChangedWithTrace(() => Email);
                }
            }
        }

        public string SiteWeb
        {
            get
            {
                return this.Business.ContSiteWeb;
            }
            set
            {
                if (Business.ContSiteWeb != value)
                {
                    Business.ContSiteWeb = value;
                    RaisePropertyChangedWithTrace(() => SiteWeb);
                }
            }
        }

        public string IdentifiantCompta
        {
            get
            {
                return this.Business.ContIdentifiantCompta;
            }
            set
            {
                if (Business.ContIdentifiantCompta != value)
                {
                    Business.ContIdentifiantCompta = value;
                    RaisePropertyChangedWithTrace(() => IdentifiantCompta);
                }
            }
        }

        /// <summary>
        /// The extra inequality check comes before SetProperty, so assigning the same value is a
        /// no-op.
        /// </summary>
        public bool IsInformationsSelected
        {
            get { return _IsInformationsSelected; }
            set
            {
                if (_IsInformationsSelected != value)
                {
                    SetProperty(ref _IsInformationsSelected, value);
                }
            }
        }

        public IMvxCommand SelectInformationsCommand
        {
            get
            {
                return new MvxCommand(SelectInformations);
            }
        }

        private void SelectInformations()
        {
            IsInformationsSelected = true;
        }

        private List<ComboBoxHelper.ElementListeTitre> _ListeTitres;

        /// <summary>
        /// The selected title is computed from this list, so replacing the list also refreshes
        /// TitresSelectionne.
        /// </summary>
        public List<ComboBoxHelper.ElementListeTitre> ListeTitres
        {
            get { return _ListeTitres; }
            set
            {
                if (_ListeTitres != value)
                {
                    SetProperty(ref _ListeTitres, value);
                    RaisePropertyChangedWithTrace(() => TitresSelectionne);
                }
            }
        }


        /// <summary>
        /// The getter looks up the entry matching Business.TitreID, not the backing field. The
        /// setter reads value.TitreId, so it expects a non-null entry. It also resolves the full
        /// title object from CacheManager, so that both TitreID and Titre are kept in step.
        /// </summary>
        public ComboBoxHelper.ElementListeTitre TitresSelectionne
        {
            get
            {
                return this.ListeTitres?.Where(x => Business.TitreID == x.TitreId).FirstOrDefault();

            }
            set
            {
                if (_TitresSelectionne != value)
                {

                    this.Business.TitreID = value.TitreId;

                    this.Business.Titre = CacheManager.GetListTitre().Where(x => x.TitreID == value.TitreId).FirstOrDefault();

                    SetProperty(ref _TitresSelectionne, value);
                }
            }
        }
        private ComboBoxHelper.ElementListeTitre _TitresSelectionne;

        private List<ComboBoxHelper.ElementListePays> _ListePays;

        public List<ComboBoxHelper.ElementListePays> ListePays
        {
            get { return _ListePays; }
            set
            {
                if (_ListePays != value)
                {
                    SetProperty(ref _ListePays, value);
                    RaisePropertyChangedWithTrace(() => PaysSelectionne);
                }
            }
        }

        public Guid? CompteInternet
        {
            get
            {
                return Business.CompteInternetID;
            }
            set
            {
                if (Business.CompteInternetID != value)
                {
                    Business.CompteInternetID = value;
                    RaisePropertyChangedWithTrace(() => CompteInternet);

                }
            }
        }

        private ComboBoxHelper.ElementListePays _PaysSelectionne;

        /// <summary>
        /// The getter finds the entry whose id matches Business.PaysID, treating a null entry id as
        /// an empty string. A null value in the setter stores an empty PaysID.
        /// </summary>
        public ComboBoxHelper.ElementListePays PaysSelectionne
        {
            get
            {
                return this.ListePays?.Where(x => this.Business.PaysID == (x.PaysId ?? "")).FirstOrDefault();

            }
            set
            {
                if (_PaysSelectionne != value)
                {

                    this.Business.PaysID = value?.PaysId ?? "";
                    // The commune fields are cleared only when a country was already selected, so
                    // the first assignment during LoadPays keeps the contact's stored commune. Any
                    // later change of country clears the commune id, postal code, commune name and
                    // commune selection.
                    if (_PaysSelectionne != null)
                    {
                        this.Business.CommuneID = "";
                        this.Business.ContCodePostal = "";
                        Business.ContCommNom = "";
                        this.CommuneSelectionnee = null;

                    }
                    RaisePropertyChangedWithTrace(() => CommuneFranceVisible);
                    RaisePropertyChangedWithTrace(() => CommuneEtrangerVisible);
                    RaisePropertyChangedWithTrace(() => CommNom);
                    RaisePropertyChangedWithTrace(() => CommuneSelectionnee);
                    RaisePropertyChangedWithTrace(() => CodeInsee);

                    SetProperty(ref _PaysSelectionne, value);
                }
            }
        }

        #region Facturation
        /// <summary>
        /// This view model's flag always returns true. ConstruireOnglet and ListeFactureVisible
        /// read the application-wide AccesFacturation instead.
        /// </summary>
        public bool AccesFacturation => true;

        private List<ComboBoxHelper.ElementListeGrilleTarifaire> _ListeGrilleTarifaires;

        public List<ComboBoxHelper.ElementListeGrilleTarifaire> ListeGrilleTarifaires
        {
            get
            {
                if (_ListeGrilleTarifaires == null)
                {
                    var TestListGT = new List<ComboBoxHelper.ElementListeGrilleTarifaire>();
                    TestListGT.Add(new ComboBoxHelper.ElementListeGrilleTarifaire { Libelle = "test1", GrilleTarifaireId = new System.Guid() }) ; 
                    TestListGT.Add(new ComboBoxHelper.ElementListeGrilleTarifaire { Libelle = "test2", GrilleTarifaireId = new System.Guid() });
                    ListeGrilleTarifaires = TestListGT;
                }
                return _ListeGrilleTarifaires;
            }
            set
            {
                if (_ListeGrilleTarifaires != value)
                {
                    SetProperty(ref _ListeGrilleTarifaires, value);
                    RaisePropertyChangedWithTrace(() => GrilleTarifairesSelectionne);
                }
            }
        }

        private ComboBoxHelper.ElementListeGrilleTarifaire _GrilleTarifairesSelectionne;

        /// <summary>
        /// The getter is derived from Business.GrilleTarifaireID. The setter ignores null, so
        /// clearing the picker leaves the contact's rate grid unchanged.
        /// </summary>
        public ComboBoxHelper.ElementListeGrilleTarifaire GrilleTarifairesSelectionne
        {
            get
            {
                return this.ListeGrilleTarifaires?.Where(x => this.Business.GrilleTarifaireID == x.GrilleTarifaireId).FirstOrDefault();

            }
            set
            {
                if (_GrilleTarifairesSelectionne != value && value != null)
                {
                    this.Business.GrilleTarifaireID = value.GrilleTarifaireId;
                    SetProperty(ref _GrilleTarifairesSelectionne, value);
                }
            }
        }

        /// <summary>
        /// Writes EstInternet directly and raises no change notification.
        /// </summary>
        public bool IsInscritChecked
        {
            get
            {
                return Business.EstInternet;
            }
            set
            {
                if (Business.EstInternet != value)
                {
                    Business.EstInternet = value;
                }
            }
        }
        #endregion

        public IMvxCommand EnregistrerCommand
        {
            get
            {
                return new MvxAsyncCommand(OnEnregistrerCommandAsync);
            }
        }

       
        /// <summary>
        /// A save runs only when all three required checks pass. After saving, the establishments
        /// are reloaded, because the stored contact may now have the provisional id that
        /// ChargerMeubles needs, and the tabs are rebuilt. Otherwise only an information toast is
        /// shown.
        /// </summary>
        private Task OnEnregistrerCommandAsync()
        {
            return SafeExecuteAsync(async () =>
            {
                // vérification champ obligatoire nom prénom et entreprise
                if (IsRequiredNomSet && IsRequiredRaisonSocialeSet && IsRequiredTypeSet)
                {
                    await this.SaveProprietaire();
                    await ChargerMeubles();
                    this.ConstruireOnglet();
                }
                else
                {
                    UserDialogsExtensions.Toast("Tous les champs obligatoires ne sont pas renseignés", UserDialogsExtensions.eToastType.Information);
                }
            }, "OnEnregistrerCommandAsync");
        }

        #region facturation
        private List<ComboBoxHelper.ElementListeCommune> _ListeCommuneFiltrees;

        public List<ComboBoxHelper.ElementListeCommune> ListeCommuneFiltrees
        {
            get { return _ListeCommuneFiltrees; }
            set
            {
                SetProperty(ref _ListeCommuneFiltrees, value);
            }
        }

        private ComboBoxHelper.ElementListeCommune _CommuneSelectionnee;

        /// <summary>
        /// Choosing a commune copies its id, name and postal code into the contact. A null
        /// selection leaves those fields as they are; the PaysSelectionne setter clears them when
        /// the country changes.
        /// </summary>
        public ComboBoxHelper.ElementListeCommune CommuneSelectionnee
        {
            get { return _CommuneSelectionnee; }
            set
            {
                if (_CommuneSelectionnee != value)
                {
                    _CommuneSelectionnee = value;


                    if (value != null)
                    {

                        Business.CommuneID = value.CommuneID;
                        Business.ContCommNom = value.LibelleCommune;
                        Business.ContCodePostal = value.CodePostalID;

                    }

                    SetProperty(ref _CommuneSelectionnee, value);
                    // CommuneSelectionnee and CodeInsee are raised explicitly after SetProperty.
                    RaisePropertyChangedWithTrace(() => CommuneSelectionnee);
                    RaisePropertyChangedWithTrace(() => CodeInsee);

                }
            }
        }

        /// <summary>
        /// Always prefixes the label, so with no commune the text ends right after the colon.
        /// </summary>
        public string CodeInsee
        {
            get
            {
                return "Code INSEE : " + Business.CommuneID;
            }
        }

        string _StringRechercheCommune;

        /// <summary>
        /// The commune list is filtered only when the search text is exactly four characters long,
        /// using a case-insensitive substring match on Libelle. Typing a fifth character keeps the
        /// list from the four-character search.
        /// </summary>
        public string StringRechercheCommune
        {
            get { return _StringRechercheCommune; }
            set
            {

                if (_StringRechercheCommune != value)
                {

                    _StringRechercheCommune = value;
                    SetProperty(ref _StringRechercheCommune, value);
                    if (value.Length == 4)
                    {
                        ListeCommuneFiltrees = ComboBoxHelper.GetCommunes().Where(x => x.Libelle.ToLower().Contains(value.ToLower())).ToList();
                        RaisePropertyChangedWithTrace(() => ListeCommuneFiltrees);
                    }
                }
            }

        }

        /// <summary>
        /// NomProprietaire already contains the company name, so RaisonSociale is returned only
        /// when that combined text is blank.
        /// </summary>
        public string Titre
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(this.NomProprietaire))
                {
                    return NomProprietaire;
                }
                return this.RaisonSociale;

            }
        }

      
        #endregion

        #region Techniciens

        private List<ComboBoxHelper.ElementListeTechnicien> _ListeTechniciens;

        public List<ComboBoxHelper.ElementListeTechnicien> ListeTechniciens
        {
            get { return _ListeTechniciens; }
            set
            {
                SetProperty(ref _ListeTechniciens, value);
                RaisePropertyChangedWithTrace(() => TechnicienSelectionne);
            }
        }

        /// <summary>
        /// The getter is derived from Business.UtilisateurID. The setter reads value.TechnicienId,
        /// so it expects a non-null entry.
        /// </summary>
        public ComboBoxHelper.ElementListeTechnicien TechnicienSelectionne
        {
            get
            {
                return this.ListeTechniciens?.Where(x => x.TechnicienId == Business.UtilisateurID).FirstOrDefault();

            }
            set
            {
                if (_TechnicienSelectionne != value)
                {

                    this.Business.UtilisateurID = value.TechnicienId;
                    SetProperty(ref _TechnicienSelectionne, value);
                    RaisePropertyChangedWithTrace(() => TechnicienSelectionne);
                }
            }
        }

        private ComboBoxHelper.ElementListeTechnicien _TechnicienSelectionne;
        #endregion
        #region mode extraction
        /// <summary>
        /// The contact can be edited only by an editor, and only when the app mode matches where
        /// the contact lives. Online with a contact that is not offline gives false XOR true, which
        /// is editable. Online with an extracted contact gives false XOR false, which is read-only.
        /// In local mode an offline contact is editable and any other contact is read-only.
        /// </summary>
        public bool EstModifiable
        {
            get
            {
                return (ApplicationViewModel.Instance.IsLocal ^ !this.EstOffline) && ApplicationViewModel.Instance.EstRedacteur;
            }
        }

        /// <summary>
        /// A contact that exists offline counts as offline. Otherwise its extraction flag decides,
        /// and a null flag counts as false.
        /// </summary>
        public bool EstOffline
        {
            get
            {
                if (!this.Business.ExisteOffline)
                {
                    return this.Business.ContExtraction ?? false;
                }
                else
                {
                    return true;
                }
            }
        }

        /// <summary>
        /// Only an administrator, online, on a contact that is offline can cancel an extraction.
        /// </summary>
        public bool AnnulerExtractionActif
        {
            get
            {
                return ApplicationViewModel.Instance.Session.User.Profil.Value == eProfilUtilisateur.Administrateur && this.EstOffline && !ApplicationViewModel.Instance.IsLocal;
            }

        }

        /// <summary>
        /// Returns text only when the contact is flagged as extracted, has an extraction date, and
        /// the extracting user is found in the cached user list; in every other case it returns
        /// null.
        /// </summary>
        public string InfosExtraction
        {
            get
            {
                if (this.Business.ContExtraction ?? false)
                {
                    if (this.Business.ContExtractionDate.HasValue)
                    {
                        var monUtilisateur = CacheManager.GetListUtilisateur().FirstOrDefault(x => x.ID == this.Business.ContExtractionUtilisateurID);
                        if (monUtilisateur != null)
                        {
                            return "Extrait le " + this.Business.ContExtractionDate.Value.ToString("dd/MM/yyy") + " par " + monUtilisateur?.NomPrenom;
                        }
                    }
                }
                return null;
            }
        }
        public string DerniereMaj
        {
            get
            {
                // A nullable date with no value gives an empty string from ToString, so the inner
                // test effectively checks that an update date exists.
                if (!string.IsNullOrEmpty(this.Business.ContMAJUtilisateur))
                {
                    if (!string.IsNullOrEmpty(this.Business.ContDateMAJ.ToString()))
                    {
                        return "Dernière mise à jour le " + this.Business.ContDateMAJ.Value.ToString("dd/MM/yyy") + " par " + this.Business.ContMAJUtilisateur;
                    }
                }
                return "";
            }
        }

        /// <summary>
        /// The command takes a bool parameter that is passed to CancelExtract unchanged as
        /// entiteSeule.
        /// </summary>
        public IMvxCommand AnnulerExtraction
        {
            get
            {
                return new MvxAsyncCommand<bool>(entiteSeule => SafeExecuteAsync(async () =>
                {
                    await this.onAnnulerExtraction(entiteSeule);
                }, "AnnulerExtraction"));
            }
        }

        /// <summary>
        /// After the user confirms and the manager cancels the extraction, both local offline flags
        /// are reset so that EstOffline becomes false. The three properties derived from them are
        /// then refreshed. If the user declines, nothing changes.
        /// </summary>
        private async Task onAnnulerExtraction(bool entiteSeule)
        {
            if (await UserDialogsExtensions.ConfirmAsync("Confirmez-vous l'annulation de la récupération en mode mobile de ce contact ?"))
            {
                await this.ContactManager.CancelExtract(this.Business, entiteSeule);
                this.Business.ExisteOffline = false;
                this.Business.ContExtraction = false;
                RaisePropertyChangedWithTrace(() => EstModifiable);
                RaisePropertyChangedWithTrace(() => EstOffline);
                RaisePropertyChangedWithTrace(() => AnnulerExtractionActif);
            }
        }


        public override async Task<bool> SaveBusiness()
        {
            // Only a successful contact save clears IsMajEnCours, so a failed required-field
            // check or a save that threw returns false without running the base save.
            await OnEnregistrerCommandAsync();
            return !IsMajEnCours && await base.SaveBusiness();
        }
        #endregion
        #region "Required "
        /// <summary>
        /// True when either the trimmed combined name or the untrimmed company name is non-empty,
        /// so a company name made only of spaces still counts. IsRequiredRaisonSocialeSet applies
        /// the same test.
        /// </summary>
        public bool IsRequiredNomSet
        {
            get
            {
                return !String.IsNullOrEmpty(NomProprietaire) || !String.IsNullOrEmpty(RaisonSociale);
            }
        }
        public bool IsRequiredRaisonSocialeSet
        {
            get
            {
                return !String.IsNullOrEmpty(NomProprietaire) || !String.IsNullOrEmpty(RaisonSociale);
            }
        }


        /// <summary>
        /// Satisfied when ContType holds any of the three contact types; a null type fails.
        /// </summary>
        public bool IsRequiredTypeSet
        {
            get
            {
                return IsProprietaireChecked || IsMandataireChecked || isResponsableChecked;
            }
        }
        #endregion
        #region Lié méubles Établissements
        private List<OngletEtablissementsElementListe> _LesMeubles;
        /// <summary>
        /// Unlike most setters here, this one raises a notification on every assignment, even with
        /// the same list.
        /// </summary>
        public List<OngletEtablissementsElementListe> LesMeubles
        {
            get
            {
                return _LesMeubles;
            }
            set
            {
                _LesMeubles = value;
                RaisePropertyChanged(() => this.LesMeubles);
            }
        }

        /// <summary>
        /// Loads establishments only for a contact with a non-null, non-empty provisional id. Each
        /// one is wrapped with this view model and the three managers. For other contacts
        /// LesMeubles is left as it was, which is null on a new contact.
        /// </summary>
        public async Task ChargerMeubles()
        {
            List<OngletEtablissementsElementListe> listMeuble;
            if (this.Business.ContactIDProvisoire != null && this.Business.ContactIDProvisoire != Guid.Empty)
            {


                var leMeubles = await this.MeubleManager.GetListAvecContact((Guid)this.Business.ContactIDProvisoire);
                listMeuble = new List<OngletEtablissementsElementListe>();
                leMeubles.ForEach(x => listMeuble.Add(new OngletEtablissementsElementListe(this, MeubleManager, ContactManager, VisiteManager, x)));
                this.LesMeubles = listMeuble;

            }
        }

        public void ChargerMeublesCompleted()
        {
        }

        public IMvxCommand AjouterMeuble
        {
            get
            {
                return new MvxAsyncCommand(() => SafeExecuteAsync(async () =>
                {
                    await OnAjouterMeuble();
                }, "AjouterMeuble"));
            }
        }

        /// <summary>
        /// Prepares a new establishment linked to this contact. A Proprietaire or Responsable
        /// contact is linked as the owner and a Mandataire as the agent; with no type set, neither
        /// link is filled. ProprietaireIDProvisoire is set whatever the type. The extraction flag
        /// follows local mode, and the establishment screen is then opened with this object.
        /// </summary>
        private async Task OnAjouterMeuble()
        {
            bool proprietaire = ((Business.ContType == eTypeContact.Proprietaire) || (Business.ContType == eTypeContact.Responsable));
            bool mandataire = (Business.ContType == eTypeContact.Mandataire);
            Meuble meuble = new Jalvoto.Glam.Models.Meuble()
            {
                ProprietaireID = (proprietaire) ? Business.ContactIDProvisoire : null,
                MandataireID = (mandataire) ? Business.ContactIDProvisoire : null,
                Proprietaire = (proprietaire) ? Business : null,
                Mandataire = (mandataire) ? Business : null,
                MeubExtraction = ApplicationViewModel.Instance.IsLocal,
                ProprietaireIDProvisoire = Business.ContactIDProvisoire.GetValueOrDefault()
            }
            ;
            
            await ApplicationViewModel.Instance.Navigate<LesMeublesDetailViewModel, Meuble>(meuble);
        }



        #endregion
    }
}
