/*
 * Backs a contact detail screen: it wraps the Contact held in Business, exposes its fields as
 * bindable properties, and drives tabs for general information, linked establishments (Meuble
 * records) and invoices. Initialize loads the combo lists, the establishments and, outside local
 * mode, the invoices, and then builds the tabs. Many getters read straight from Business, so a
 * setter that changes one field also raises change events for the properties derived from it. The
 * constructor picks local or API managers once, based on ApplicationViewModel.Instance.IsLocal;
 * that flag, together with AccesFacturation, also hides the invoices and the invoice tab. Saving
 * checks the required name and type, stores the contact, replaces Business with the stored result,
 * then reloads the establishments and rebuilds the tabs.
 */
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.DTO;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Mobile.Core.Attributes;
using Jalvoto.Glam.Mobile.Core.Extension;
using Jalvoto.Glam.Mobile.Core.Helpers;
using Jalvoto.Glam.Mobile.Core.Services.Manager;
using Jalvoto.Glam.Mobile.Core.Services.Navigation;
using Jalvoto.Glam.Mobile.Core.Utils.Dto;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Facturation;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesMeubles;
using Acr.UserDialogs;
using Calvazo.Glam.Mobile.Core.Common;
using Calvazo.Glam.Mobile.Core.Helpers;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesProprietaires
{
    /// <summary>
    /// The Navigation attribute carries the full type name of the Forms view paired with this view
    /// model, and the generic base class is typed on Contact, which is the type of Business.
    /// </summary>
    [Navigation("Jalvoto.Glam.Mobile.Forms.Navigation.LesProprietaires.LesProprietairesDetailView")]
    public class LesProprietairesDetailViewModel : BaseViewModel<Contact>
    {
        /// <summary>
        /// Fetches the invoices that match GetCritereFacture through the API manager and wraps each
        /// one in a FactureListItem that keeps a reference to this view model and to the manager.
        /// Initialize calls it only outside local mode. A null result gives an empty collection,
        /// not a null one.
        /// </summary>
        public async Task InitListeFactureAsync()
        {
            var list = await ApiFacturationManager.GetList(GetCritereFacture());

            // Items go into a fresh collection that is assigned only at the end, so the bound list
            // is replaced with one property change instead of growing item by item.
            ObservableCollection<FactureListItem> listTmp = new ObservableCollection<FactureListItem>();

            if (list != null)
                list.ForEach(x =>
                {
                    listTmp.Add(new FactureListItem(this, x, ApiFacturationManager));
                });

            ListeFactures = listTmp;
        }

        ObservableCollection<FactureListItem> _ListeFactures;
        /// <summary>
        /// The list is refreshed by replacing the whole collection, and the setter raises a change
        /// only when a different instance is assigned.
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
        /// Filters invoices on this contact and uses the session organisme for both the organisme
        /// field and the visiting organisme field.
        /// </summary>
        private CriteresFacture GetCritereFacture()
        {
            CriteresFacture retour = new CriteresFacture
            {
                ClientId = Business.ContactID,
                OrganismeID = ApplicationViewModel.Instance.Session.OrganismeID,
                OrganismeIDVisite = ApplicationViewModel.Instance.Session.OrganismeID
            };

            return retour;
        }

        /// <summary>
        /// A new command instance is built each time the property is read.
        /// </summary>
        public IMvxCommand Ajouter
        {
            get
            {
                return new MvxCommand(async () => await onAjouter());
            }
        }

        /// <summary>
        /// Prepares an unsaved invoice dated now for this contact and opens FactureViewModel on it.
        /// Its organisme comes from the logged-in user instead of from the session as in
        /// GetCritereFacture, and the contact object itself travels with it in Contact.
        /// </summary>
        private async Task onAjouter()
        {

            FactureDTO newFact = new FactureDTO()
            {
                FactDate = DateTime.Now,
                OrganismeID = ApplicationViewModel.Instance.Session.User.OrganismeID,
                ClientID = Business.ContactID,
                Contact = Business
            };

            await ApplicationViewModel.Instance.Navigate<FactureViewModel, FactureDTO>(newFact);
        }
        #region Constructeur
        /// <summary>
        /// API managers are the default. In local mode the contact, establishment and visit
        /// managers are replaced by local ones, while the invoice manager stays on the API, in line
        /// with invoices being neither loaded nor shown locally.
        /// </summary>
        public LesProprietairesDetailViewModel()
        {
            ContactManager = new ApiContactManager();
            MeubleManager = new ApiMeubleManager();
            VisiteManager = new ApiVisiteManager();
            ApiFacturationManager = new ApiFacturationManager();

            if (ApplicationViewModel.Instance.IsLocal)
            {
                ContactManager = new LocalContactManager();
                MeubleManager = new LocalMeubleManager();
                VisiteManager = new LocalVisiteManager();
            }
        }
        #endregion

        #region Membres prives

        /// <summary>
        /// These managers are chosen once in the constructor and passed to every establishment row
        /// built in ChargerMeubles.
        /// </summary>
        readonly IContactManager ContactManager;
        readonly IMeubleManager MeubleManager;
        readonly IVisiteManager VisiteManager;
        readonly ApiFacturationManager ApiFacturationManager;       

        bool _IsInformationsSelected;

        List<ComboBoxHelper.ElementListeTitre> _ListeTitres;
        /// <summary>
        /// The selection fields are only compared in setters to detect a change. The title,
        /// country, price grid and technician getters rebuild the selection from the ids stored on
        /// Business, so Business decides what is shown as selected; the commune is the exception,
        /// because its getter returns its field.
        /// </summary>
        ComboBoxHelper.ElementListeTitre _TitresSelectionne;

        List<ComboBoxHelper.ElementListePays> _ListePays;
        ComboBoxHelper.ElementListePays _PaysSelectionne;

        List<ComboBoxHelper.ElementListeGrilleTarifaire> _ListeGrilleTarifaires;
        ComboBoxHelper.ElementListeGrilleTarifaire _GrilleTarifairesSelectionne;

        List<ComboBoxHelper.ElementListeCommune> _ListeCommuneFiltrees;
        ComboBoxHelper.ElementListeCommune _CommuneSelectionnee;

        /// <summary>
        /// Holds the text typed in the commune search; the filtering itself happens in the setter.
        /// </summary>
        string _StringRechercheCommune;

        List<ComboBoxHelper.ElementListeTechnicien> _ListeTechniciens;
        ComboBoxHelper.ElementListeTechnicien _TechnicienSelectionne;

        /// <summary>
        /// Rows for the establishments linked to this contact, rebuilt by ChargerMeubles.
        /// </summary>
        List<OngletEtablissementsElementListe> _LesMeubles;

        #endregion
        #region Methodes

        /// <summary>
        /// Order matters here. InitCreation must run before LoadPays so that a new contact already
        /// carries "FR" when the country selection is resolved. The commune picker is only seeded
        /// for France, because CommuneFranceVisible shows that picker only for that country.
        /// </summary>
        public override async Task Initialize()
        {
            await base.Initialize();

            // The screen opens on the information tab.
            IsInformationsSelected = true;

            InitCreation();

            LoadTitres();
            LoadPays();
            LoadGrilleTarifaires();
            LoadTechniciens();

            await ChargerMeubles();

            if(!ApplicationViewModel.Instance.IsLocal)
                await InitListeFactureAsync();

            ConstruireOnglet();

            if (PaysSelectionne?.PaysId == "FR")
                InitCommune();
        }

        /// <summary>
        /// Each tab is a title paired with a validity flag. All tabs share the same flag, which is
        /// true only when a contact type is checked and a name or company name is present. The
        /// invoice tab is added under the same condition that drives ListeFactureVisible.
        /// </summary>
        private void ConstruireOnglet()
        {
            bool isValide = IsRequiredTypeSet && IsRequiredRaisonSocialeSet && IsRequiredNomSet;

            Tuple<string, bool> ongletInfos = new Tuple<string, bool>("Informations", isValide);
            Tuple<string, bool> ongletMeubles = new Tuple<string, bool>("Établissement(s)", isValide);
            Tuple<string, bool> ongletFacture = new Tuple<string, bool>("Factures", isValide);

            List<Tuple<string, bool>> liste = new List<Tuple<string, bool>>() { ongletInfos, ongletMeubles }; 
            if (ApplicationViewModel.Instance.AccesFacturation && !ApplicationViewModel.Instance.IsLocal)
                liste.Add(ongletFacture);

            InitOnglets(liste);
        }

        public bool ListeFactureVisible
        {
            get { return ApplicationViewModel.Instance.AccesFacturation && !ApplicationViewModel.Instance.IsLocal; }
        }

        /// <summary>
        /// A contact with neither an id nor a provisional id is treated as new and defaults to
        /// France; existing contacts keep their stored country.
        /// </summary>
        private void InitCreation()
        {
            // Si c'est une création
            if (Business.ContactID == Guid.Empty  && !Business.ContactIDProvisoire.HasValue)
            {
                Business.PaysID = "FR";
            }
        }

        /// <summary>
        /// Resets the filtered commune list. If the contact already has a commune, it looks that
        /// commune up by both commune id and postal code, so an entry whose postal code differs
        /// from the stored one is not selected. The found entry becomes the only item, so the
        /// picker can show it before any search.
        /// </summary>
        private void InitCommune()
        {
            ListeCommuneFiltrees = new List<ComboBoxHelper.ElementListeCommune>();

            // Cas de la France
            if (!String.IsNullOrEmpty(Business.CommuneID))
            {
                CommuneSelectionnee = ComboBoxHelper.GetCommunes().FirstOrDefault(x => x.CommuneID == Business.CommuneID && x.CodePostalID == Business.ContCodePostal);
                if (CommuneSelectionnee != null)
                    ListeCommuneFiltrees.Add(CommuneSelectionnee);
            }
        }

        public void LoadTechniciens()
        {
            // Requires the logged-in user's OrganismeID to have a value, since .Value is read
            // directly.
            ListeTechniciens = ComboBoxHelper.GetTechniciens(ApplicationViewModel.Instance.Session.User.OrganismeID.Value);
        }

        public void LoadGrilleTarifaires()
        {
            ListeGrilleTarifaires = ComboBoxHelper.GetGrillesTarifaire();
        }

        public void LoadPays()
        {
            // Setting ListePays raises PaysSelectionne, and the assignment below then records the
            // initial country in its backing field. Because that field is still null on the first
            // call, the PaysSelectionne setter keeps the commune data loaded with the contact.
            ListePays = ComboBoxHelper.GetPays();

            PaysSelectionne = ListePays.FirstOrDefault(x => x.PaysId == Business.PaysID);
        }

        public void LoadTitres()
        {
            ListeTitres = ComboBoxHelper.GetTitres();
        }

        /// <summary>
        /// Shows the busy text while saving and uppercases the surname, so the stored value matches
        /// what Nom displays. It then replaces Business with the object returned by the manager.
        /// Any exception clears the busy text and is rethrown to EnregistrerProprietaire, which
        /// turns it into a toast.
        /// </summary>
        public async Task SaveProprietaire()
        {
            try
            {
                ApplicationViewModel.Instance.BusyContent = "Enregistrement en cours ...";

                // Transforme le Nom en majuscule
                if (Business.ContNom != null)
                    Business.ContNom = Business.ContNom.ToUpper();

                Business = await ContactManager.Enregistrer(Business);
                // IsMajEnCours is reset only after a successful store; when the store throws, it
                // keeps its current value.
                IsMajEnCours = false;

                ApplicationViewModel.Instance.BusyContent = null;

                UserDialogsExtensions.Toast("Enregistrement effectué", UserDialogsExtensions.eToastType.Ok);
            }
            catch (Exception)
            {
                ApplicationViewModel.Instance.BusyContent = null;
                throw;
            }
        }

        #endregion

        #region Proprietes

        /// <summary>
        /// The three type properties act as a radio group over ContType. Reading compares the type
        /// against a value, with a null ContType treated as 0. Writing true sets the type, and
        /// writing false is ignored, so the type changes only when another one is checked.
        /// </summary>
        public bool IsProprietaireChecked
        {
            get
            {
                return (this.Business.ContType ?? 0) == eTypeContact.Proprietaire;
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
                return (this.Business.ContType ?? 0) == eTypeContact.Mandataire;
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
                return (this.Business.ContType ?? 0) == eTypeContact.Responsable;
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
                if (this.Business.ContProspect != value)
                {

                    this.Business.ContProspect = value;
                    RaisePropertyChangedWithTrace(() => Prospect);
                }
            }
        }

        /// <summary>
        /// Builds the display name from the company name, the uppercased surname and the first name
        /// joined by spaces, then trimmed. For example, a null company, "dupont" and "Jean" give
        /// "DUPONT Jean", and three null parts give "".
        /// </summary>
        public string NomProprietaire
        {
            get { return (Business.ContRaisonSociale + " " + Business.ContNom?.ToUpper() + " " + Business.ContPrenom).Trim(); }
        }


        /// <summary>
        /// The getter shows the surname uppercased, while the stored value keeps its case until
        /// SaveProprietaire uppercases it. The setter compares against the raw stored value and
        /// raises every property built from the surname, including both required-field flags.
        /// </summary>
        public string Nom
        {
            get
            {
                return this.Business.ContNom?.ToUpper();
            }
            set
            {
                if (this.Business.ContNom != value)
                {
                    this.Business.ContNom = value;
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
                if (this.Business.ContPrenom != value)
                {
                    this.Business.ContPrenom = value;
                    // NomProprietaire and Titre both contain the first name, so they are raised
                    // with it.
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
                if (this.Business.ContPortable != value)
                {
                    this.Business.ContPortable = value;
                    RaisePropertyChangedWithTrace(() => Portable);
                }
            }
        }

        public string RaisonSociale
        {
            get
            {
                return this.Business.ContRaisonSociale;
            }
            set
            {
                if (this.Business.ContRaisonSociale != value)
                {
                    this.Business.ContRaisonSociale = value;
                    // The company name feeds Titre and the required-field flags, so those are
                    // raised along with it.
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
                return this.Business.ContCommNom;
            }
            set
            {
                if (this.Business.ContCommNom != value)
                {
                    this.Business.ContCommNom = value;
                    RaisePropertyChangedWithTrace(() => CommNom);
                }
            }
        }

        /// <summary>
        /// The French commune picker and the foreign commune fields are shown in turn, and both
        /// depend only on whether the selected country code is "FR".
        /// </summary>
        public bool CommuneFranceVisible
        {
            get
            {
                return PaysSelectionne?.PaysId == "FR";
            }
        }

        public bool CommuneEtrangerVisible
        {
            get
            {
                return !CommuneFranceVisible;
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
                if (this.Business.ContNomEtablissement != value)
                {
                    this.Business.ContNomEtablissement = value;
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
                if (this.Business.ContAdresse1 != value)
                {
                    this.Business.ContAdresse1 = value;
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
                if (this.Business.ContAdresse2 != value)
                {
                    this.Business.ContAdresse2 = value;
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
                if (this.Business.ContCedex != value)
                {
                    this.Business.ContCedex = value;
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
                if (this.Business.ContTelephone != value)
                {
                    this.Business.ContTelephone = value;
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
                if (this.Business.ContEmail != value)
                {
                    this.Business.ContEmail = value;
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
                if (this.Business.ContSiteWeb != value)
                {
                    this.Business.ContSiteWeb = value;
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
                if (this.Business.ContIdentifiantCompta != value)
                {
                    this.Business.ContIdentifiantCompta = value;
                    RaisePropertyChangedWithTrace(() => IdentifiantCompta);
                }
            }
        }

        public Boolean IsInformationsSelected
        {
            get { return _IsInformationsSelected; }
            set
            {
                if (_IsInformationsSelected != value)
                {
                    // SetProperty raises the change; the outer comparison only skips the call when
                    // the value is unchanged.
                    this.SetProperty(ref _IsInformationsSelected, value);
                }
            }
        }

        public IMvxCommand SelectInformationsCommand
        {
            get
            {
                // Bound command that switches back to the information tab.
                return new MvxCommand(SelectInformations);
            }
        }
        private void SelectInformations()
        {
            this.IsInformationsSelected = true;
        }

        /// <summary>
        /// The list and its selection are kept apart. Replacing the list raises TitresSelectionne,
        /// so the picker finds the selected item again in the new list.
        /// </summary>
        public List<ComboBoxHelper.ElementListeTitre> ListeTitres
        {
            get { return _ListeTitres; }
            set
            {
                if (_ListeTitres != value)
                {
                    this.SetProperty(ref _ListeTitres, value);
                    RaisePropertyChangedWithTrace(() => TitresSelectionne);
                }

            }

        }

        public ComboBoxHelper.ElementListeTitre TitresSelectionne
        {
            get
            {
                // Finds the entry whose id matches Business.TitreID, or returns null when the list
                // is unset or holds no match.
                return ListeTitres?.Where(x => x.TitreId == Business.TitreID).FirstOrDefault();
            }
            set
            {
                if (_TitresSelectionne != value)
                {
                    // Stores both the id and the full Titre object taken from CacheManager's title
                    // list, then records the choice in the backing field.
                    Business.TitreID = value.TitreId;
                    Business.Titre = CacheManager.GetListTitre().Where(x => x.TitreID == value.TitreId).FirstOrDefault();
                    this.SetProperty(ref _TitresSelectionne, value);
                }

            }

        }

        public List<ComboBoxHelper.ElementListePays> ListePays
        {
            get { return _ListePays; }
            set
            {
                if (_ListePays != value)
                {
                    this.SetProperty(ref _ListePays, value);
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


        public ComboBoxHelper.ElementListePays PaysSelectionne
        {
            get
            {
                // Resolves the country from Business.PaysID and treats a null PaysId in the list
                // as "". This matches a cleared selection, because the setter stores "" when given
                // null.
                return ListePays?.Where(x => Business.PaysID == (x.PaysId ?? "")).FirstOrDefault();
            }
            set
            {
                if (_PaysSelectionne != value)
                {
                    Business.PaysID = value?.PaysId ?? "";

                    // Commune data is cleared only when an earlier selection is recorded in the
                    // field. The first assignment from LoadPays therefore keeps the loaded
                    // commune, postal code and commune name, while a later change of country wipes
                    // them, including the selected commune.
                    if(_PaysSelectionne != null)
                    {
                        Business.CommuneID = "";
                        Business.ContCodePostal = "";
                        Business.ContCommNom = "";
                        CommuneSelectionnee = null;
                    }

                    // The visibility, commune name, commune selection and INSEE label bindings are
                    // refreshed because they all read values changed above.
                    RaisePropertyChangedWithTrace(() => CommuneFranceVisible);
                    RaisePropertyChangedWithTrace(() => CommuneEtrangerVisible);

                    RaisePropertyChangedWithTrace(() => CommNom);
                    RaisePropertyChangedWithTrace(() => CommuneSelectionnee);
                    RaisePropertyChangedWithTrace(() => CodeInsee);
                    this.SetProperty(ref _PaysSelectionne, value);
                }

            }

        }

        public bool AccesFacturation
        {
            get
            {
                // Exposes the application-wide billing access flag for binding.
                return ApplicationViewModel.Instance.AccesFacturation;
            }
        }

        public List<ComboBoxHelper.ElementListeGrilleTarifaire> ListeGrilleTarifaires
        {
            get { return _ListeGrilleTarifaires; }
            set
            {
                if (_ListeGrilleTarifaires != value)
                {
                    this.SetProperty(ref _ListeGrilleTarifaires, value);
                    RaisePropertyChangedWithTrace(() => GrilleTarifairesSelectionne);
                }

            }

        }

        public ComboBoxHelper.ElementListeGrilleTarifaire GrilleTarifairesSelectionne
        {
            get
            {
                // Works like the titles: the getter derives the selection from
                // Business.GrilleTarifaireID, and the setter writes the chosen id back.
                return ListeGrilleTarifaires?.Where(x => Business.GrilleTarifaireID == x.GrilleTarifaireId).FirstOrDefault();
            }
            set
            {
                if (_GrilleTarifairesSelectionne != value)
                {
                    Business.GrilleTarifaireID = value.GrilleTarifaireId;
                    this.SetProperty(ref _GrilleTarifairesSelectionne, value);
                }

            }

        }

        public bool IsInscritChecked
        {
            get
            {
                return this.Business.EstInternet;
            }
            set
            {
                if ((this.Business.EstInternet) != value)
                {
                    this.Business.EstInternet = value;
                }
            }
        }

        public IMvxCommand EnregistrerCommand
        {
            get
            {
                // This command ignores the result of EnregistrerProprietaire, while SaveBusiness
                // calls the same method and uses its result.
                return new MvxCommand(onEnregistrerCommand);
            }
        }

        async void onEnregistrerCommand()
        {
            await EnregistrerProprietaire();
        }

        /// <summary>
        /// Both name flags use the same test, so saving needs a checked type plus either a display
        /// name or a company name. After a successful save, the establishments are reloaded from
        /// the replaced Business and the tabs are rebuilt with the new validity. The method returns
        /// false both when validation fails and when the save throws, and shows a toast in both
        /// cases.
        /// </summary>
        private async Task<bool> EnregistrerProprietaire()
        {
            if (!IsRequiredNomSet || !IsRequiredRaisonSocialeSet || !IsRequiredTypeSet)
            {
                UserDialogs.Instance.Toast("Tous les champs obligatoires ne sont pas renseignés");
                return false;
            }
            else
            {
                try
                {
                    await this.SaveProprietaire();
                }
                catch (Exception)
                {
                    UserDialogs.Instance.Toast("Erreur lors de l'enregistrement");
                    return false;
                }

                await ChargerMeubles();

                ConstruireOnglet();
                return true;
            }
        }

        public List<ComboBoxHelper.ElementListeCommune> ListeCommuneFiltrees
        {
            get { return _ListeCommuneFiltrees; }
            set
            {
                // Relies on SetProperty alone, which raises a change only when the reference
                // differs.
                SetProperty(ref _ListeCommuneFiltrees, value);
            }
        }

        public ComboBoxHelper.ElementListeCommune CommuneSelectionnee
        {
            get { return _CommuneSelectionnee; }
            set
            {
                if (_CommuneSelectionnee != value)
                {
                    _CommuneSelectionnee = value;

                    // The commune id, name and postal code are copied into Business only for a
                    // non-null commune. Setting null leaves those fields as they are, which is why
                    // PaysSelectionne empties them itself.
                    if (value != null)
                    {
                        Business.CommuneID = value.CommuneID;
                        Business.ContCommNom = value.LibelleCommune;
                        Business.ContCodePostal = value.CodePostalID;
                    }

                    // The field was already assigned above, so SetProperty sees an equal value and
                    // raises nothing; the explicit raises that follow carry the notification.
                    SetProperty(ref _CommuneSelectionnee, value);

                    RaisePropertyChangedWithTrace(() => CommuneSelectionnee);
                    RaisePropertyChangedWithTrace(() => CodeInsee);
                }

            }
        }

        // Libelle affiche sous la liste des communes
        public string CodeInsee
        {
            get
            {
                // Appends Business.CommuneID to the label, so with no commune the text is just
                // "Code INSEE : ".
                return "Code INSEE : " + Business.CommuneID;
            }
        }

        public string StringRechercheCommune
        {
            get
            {
                return _StringRechercheCommune;
            }

            set
            {
                if (_StringRechercheCommune != value)
                {
                    _StringRechercheCommune = value;
                    SetProperty(ref _StringRechercheCommune, value);

                    // Filtering runs only when the text is exactly four characters long. Typing
                    // "lyon" replaces the list with every commune whose label contains "lyon",
                    // ignoring case; a fifth character, or deleting back to three, leaves that
                    // list unchanged.
                    if (value.Length == 4)
                    {
                        ListeCommuneFiltrees = ComboBoxHelper.GetCommunes().Where(x => x.Libelle.ToLower().Contains(value.ToLower())).ToList();
                        RaisePropertyChangedWithTrace(() => ListeCommuneFiltrees);
                    }
                }
            }
        }

        public string Titre
        {
            get
            {

                // Returns the composed name, or the company name when the composed name is blank.
                if (!String.IsNullOrWhiteSpace(NomProprietaire))
                    return NomProprietaire;
                else
                    return RaisonSociale;
            }
        }

        public List<ComboBoxHelper.ElementListeTechnicien> ListeTechniciens
        {
            get { return _ListeTechniciens; }
            set
            {
                // Raises TechnicianSelectionne on every assignment, with no check for an unchanged
                // list.
                SetProperty(ref _ListeTechniciens, value);

                RaisePropertyChangedWithTrace(() => TechnicienSelectionne);
            }
        }

        public ComboBoxHelper.ElementListeTechnicien TechnicienSelectionne
        {
            get
            {
                // The technician is stored on the contact as Business.UtilisateurID.
                return ListeTechniciens?.Where(x => x.TechnicienId == Business.UtilisateurID).FirstOrDefault();
            }
            set
            {
                if (_TechnicienSelectionne != value)
                {
                    Business.UtilisateurID = value.TechnicienId;
                    SetProperty(ref _TechnicienSelectionne, value);

                    RaisePropertyChangedWithTrace(() => TechnicienSelectionne);
                }
            }
        }

        public Boolean EstModifiable
        {
            // True only for an editor, and only when local mode matches the contact's offline
            // state. Local mode with an offline contact gives true XOR false, and online mode with
            // a contact that is not offline gives false XOR true. The two mixed cases give false.
            get { return (ApplicationViewModel.Instance.IsLocal ^ !EstOffline) && ApplicationViewModel.Instance.EstRedacteur; }
        }

        public Boolean EstOffline
        {
            // A contact counts as offline when it exists offline or its extraction flag is set; a
            // null flag counts as false.
            get { return Business.ExisteOffline || Business.ContExtraction.GetValueOrDefault(); }
        }

        public Boolean AnnulerExtractionActif
        {
            // Cancelling an extraction is offered only to administrators, only online, and only
            // for an offline contact.
            get { return ApplicationViewModel.Instance.Session.User.Profil.Value == eProfilUtilisateur.Administrateur && this.EstOffline && !ApplicationViewModel.Instance.IsLocal; }
        }

        public String InfosExtraction
        {
            get
            {
                // Returns "" unless the contact is extracted, has an extraction date and its
                // extracting user is found in CacheManager's user list. In that case it returns
                // "Extrait le ", the date, " par " and the user's name.
                if (Business.ContExtraction.GetValueOrDefault())
                {
                    if (Business.ContExtractionDate != null)
                    {
                        CInfoUtilisateur user = CacheManager.GetListUtilisateur().FirstOrDefault(x => x.ID == Business.ContExtractionUtilisateurID);

                        if (user != null)
                            return "Extrait le " + Business.ContExtractionDate.Value.ToString("dd/MM/yyy") + " par " + user?.NomPrenom;
                    }
                }

                return "";
            }
        }

        public String DerniereMaj
        {
            get
            {
                // Needs both an update user and a date. A nullable date without a value returns ""
                // from ToString, so testing that string is how a missing date is detected.
                if (!String.IsNullOrEmpty(Business.ContMAJUtilisateur))
                {
                    if (!String.IsNullOrEmpty(Business.ContDateMAJ.ToString()))
                        return "Dernière mise à jour le " + Business.ContDateMAJ.Value.ToString("dd/MM/yyy") + " par " + Business.ContMAJUtilisateur;
                }

                return "";
            }
        }
        public IMvxCommand AnnulerExtraction
        {
            get
            {
                // The Boolean command parameter is passed unchanged as entiteSeule to
                // CancelExtract.
                return new MvxCommand<Boolean>((entiteSeule) => this.onAnnulerExtraction(entiteSeule));
            }
        }

        /// <summary>
        /// Nothing happens unless the user confirms. After the manager call, both offline markers
        /// on Business are cleared so EstOffline becomes false, and the three dependent flags are
        /// raised again. EstModifiable then follows the rule for a contact that is no longer
        /// offline.
        /// </summary>
        private void onAnnulerExtraction(bool entiteSeule)
        {
            UserDialogs.Instance.Confirm(new ConfirmConfig()
            {
                Message = "Confirmez-vous l'annulation de la récupération en mode mobile de ce contact ?",
                OnAction = async result =>
                {
                    if (result)
                    {
                        await this.ContactManager.CancelExtract(this.Business, entiteSeule);

                        Business.ExisteOffline = false;

                        this.Business.ContExtraction = false;
                        RaisePropertyChangedWithTrace(() => EstModifiable);
                        RaisePropertyChangedWithTrace(() => EstOffline);
                        RaisePropertyChangedWithTrace(() => AnnulerExtractionActif);
                    }
                }
            });
        }

        public override async Task<bool> SaveBusiness()
        {
            // The base save runs only after the contact save has completed successfully.
            if (!await EnregistrerProprietaire())
                return false;

            return await base.SaveBusiness();
        }

        public Boolean IsRequiredNomSet
        {
            // True when the display name or the company name is non-empty. Because only the
            // display name is trimmed, a company name of spaces still makes this true.
            get { return !String.IsNullOrEmpty(NomProprietaire) || !String.IsNullOrEmpty(RaisonSociale); }

        }

        public Boolean IsRequiredRaisonSocialeSet
        {
            get { return !String.IsNullOrEmpty(NomProprietaire) || !String.IsNullOrEmpty(RaisonSociale); }

        }

        public Boolean IsRequiredTypeSet
        {
            // Satisfied by any one of the three contact types.
            get { return IsProprietaireChecked || IsMandataireChecked || isResponsableChecked; }

        }

        public List<OngletEtablissementsElementListe> LesMeubles
        {
            get { return _LesMeubles; }
            set
            {
                // Raises a change on every assignment, with no comparison.
                _LesMeubles = value;

                RaisePropertyChanged(() => LesMeubles);
            }
        }

        public async Task ChargerMeubles()
        {
            // Establishments are looked up by the provisional contact id, not by ContactID.
            // Without a non-empty provisional id, the list keeps its previous value, which for a
            // contact never loaded is null.
            if (Business.ContactIDProvisoire != null && Business.ContactIDProvisoire != Guid.Empty)
            {
                List<Meuble> liste = await MeubleManager.GetListAvecContact(Business.ContactIDProvisoire.Value);

                List<OngletEtablissementsElementListe> listMeuble = new List<OngletEtablissementsElementListe>();
                 liste.ForEach(x =>
                {
                    listMeuble.Add(new OngletEtablissementsElementListe(this, MeubleManager, ContactManager, VisiteManager, x));
                });

                LesMeubles = listMeuble;
            }
        }


        public void ChargerMeublesCompleted()
        {
        }

        public IMvxCommand AjouterMeuble
        {
            get
            {
                // A new command instance is built each time the property is read.
                return new MvxCommand(async () => await OnAjouterMeuble());
            }
        }

        private async Task OnAjouterMeuble()
        {
            // A Responsable contact is attached as owner just like a Proprietaire, and a
            // Mandataire is attached as agent. Any other type, or a null type, attaches neither.
            bool isProp = (Business.ContType ?? 0) == eTypeContact.Proprietaire || (Business.ContType ?? 0) == eTypeContact.Responsable;
            bool isMandataire = (Business.ContType ?? 0) == eTypeContact.Mandataire;

            // The provisional owner id is always copied, as Guid.Empty when missing, and the
            // extraction flag follows local mode; LesMeublesDetailViewModel then opens on this
            // unsaved record.
            Meuble nouveauMeuble = new Meuble()
            {
                ProprietaireID = isProp ? Business.ContactIDProvisoire : null,
                MandataireID = isMandataire ? Business.ContactIDProvisoire : null,
                Proprietaire = isProp ? Business : null,
                Mandataire = isMandataire ? Business : null,
                MeubExtraction = ApplicationViewModel.Instance.IsLocal,
                ProprietaireIDProvisoire = Business.ContactIDProvisoire.GetValueOrDefault()
            };

            await ApplicationViewModel.Instance.Navigate<LesMeublesDetailViewModel, Meuble>(nouveauMeuble);
        }


        #endregion
    }
}
