/*
 * Drives a searchable list of furnished rentals ("meublés"): search criteria fields are turned
 * into a CriteresMeuble and sent through a meuble manager, and each result is wrapped in an
 * ElementListeMeublesViewModel. Picker lists for territories, tourist offices, technicians and
 * capacities come from CacheManager and must be filled before saved criteria can be restored into
 * the selections. Searching saves the criteria in the session, so Initialize can restore them and
 * reload the list when the view opens again. The same class handles bulk "extraction": eligible
 * rows are selected, the user confirms, and each chosen meublé and its contact are extracted
 * through the managers, then the list reloads.
 */
using Acr.UserDialogs;
using Jalvoto.Glam.Mobile.Core.Attributes;
using Jalvoto.Glam.Mobile.Core.Services.Manager;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.DTO;
using Jalvoto.Glam.Models.DTO.Meuble;
using MvvmCross.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesMeubles
{
    /// <summary>
    /// View model for the meublés list screen, tied by the Navigation attribute to the Forms view
    /// named in its argument.
    /// </summary>
    [Navigation("Jalvoto.Glam.Mobile.Forms.Navigation.LesMeubles.LesMeublesView")]
    public class LesMeublesViewModel : BaseViewModel<Meuble>
    {
       
        private  int page = 1;
        private  int maxpage;
        private int nbpageaffichees = 50;
        /// <summary>
        /// Source for meublé queries and extraction; set once in the constructor and passed to
        /// every row view model that LoadMeubles builds.
        /// </summary>
        private readonly IMeubleManager MeubleManager;
        /// <summary>
        /// Contact counterpart of MeubleManager, used by the extraction steps and handed to each
        /// row view model.
        /// </summary>
        private readonly IContactManager ContactManager;
        /// <summary>
        /// API-backed managers are created first and then replaced by local ones when the
        /// application runs in local mode, so both fields always point to the same kind of source.
        /// </summary>
        public LesMeublesViewModel()
        {
            MeubleManager = new ApiMeubleManager();
            ContactManager = new ApiContactManager();
            if (ApplicationViewModel.Instance.IsLocal)
            {
                MeubleManager = new LocalMeubleManager();
                ContactManager = new LocalContactManager();
            }
        }
        /// <summary>
        /// Inverse of the application-wide local flag, exposed for bindings that show API-only
        /// controls.
        /// </summary>
        public bool IsNotLocal => !ApplicationViewModel.Instance.IsLocal;
        /// <summary>
        /// The result collection is set to an empty one first so bindings never see null before a
        /// load. The picker lists are filled before any restore, because InitFromDto looks up
        /// selections in them. In local mode the list loads at once; when the session holds saved
        /// criteria, they are restored and the list loads again with them.
        /// </summary>
        public override async Task Initialize()
        {
            await base.Initialize();

            ListeMeubles = new ObservableCollection<ElementListeMeublesViewModel>();

            ChargerMoteurRecherche();

            if (IsLocal)
            {
                await LoadMeubles();
            }
            if(ApplicationViewModel.Instance.Session.RechercheMeuble.Count()>0)
            { 
                InitFromDto(ApplicationViewModel.Instance.Session.RechercheMeuble);

                await LoadMeubles();
            }
        }
        /// <summary>
        /// Parses a user-entered date with DateTime.TryParse under the current culture; null, empty
        /// or unreadable text gives null, so that criterion is sent empty instead of failing.
        /// </summary>
        private DateTime? ConvertTodate(string value)
        {


       
            DateTime dateValue;

          
                if (DateTime.TryParse(value, out dateValue))
                    return dateValue;
              
              
            return null;


        }
        /// <summary>
        /// A loading dialog stays up while the manager query runs and closes when the using block
        /// disposes it. The whole collection is replaced rather than changed item by item, so the
        /// list binding sees one change.
        /// </summary>
        public async Task LoadMeubles()
        {
            using (UserDialogs.Instance.Loading("Chargement des meublés"))
            {
              List<MeubleListDTO> data = await MeubleManager.GetList(getCritereDto());
               
                // Shows the result count; for example 12 rows give "12 Résultats".
                StatusMessage = $"{data?.Count} Résultats";
                // Each row gets this view model and both managers, so rows can work with the same
                // data source as the list.
                var liste = data.Select(x => new ElementListeMeublesViewModel(this, x, MeubleManager, ContactManager));
                ListeMeubles = new ObservableCollection<ElementListeMeublesViewModel>(liste);
            }
        }
        private ObservableCollection<ElementListeMeublesViewModel> _ListeMeubles;
        /// <summary>
        /// Replaced wholesale by LoadMeubles and by ExtractionTous; the reference check skips the
        /// notification when the same instance is assigned again.
        /// </summary>
        public ObservableCollection<ElementListeMeublesViewModel> ListeMeubles
        {
            get => _ListeMeubles;
            set
            {
                if (_ListeMeubles != value)
                    SetProperty(ref _ListeMeubles, value);
            }
        }
        public int PageActuelle
        {
            get => page;
            set
            {
                if (page != value)
                {
                    page = value;
                    RaisePropertyChanged(() => PageActuelle);
                }
            }
        }
        /// <summary>
        /// Backs the toggle that shows or hides the advanced search panel.
        /// </summary>
        private bool _IsRechercheAvanceeExpanded;
        public bool IsRechercheAvanceeExpanded
        {
            get => _IsRechercheAvanceeExpanded;
            set
            {
                if (_IsRechercheAvanceeExpanded != value)
                    SetProperty(ref _IsRechercheAvanceeExpanded, value);
            }
        }

        private bool _IsLastPage;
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
        private bool _IsFirstPage;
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
        /// <summary>
        /// Each read of a command property returns a new MvxCommand bound to the private handler
        /// below it.
        /// </summary>
        public IMvxCommand ClickSearchButtonCommand
        {
            get
            {
                return new MvxCommand(ClickSearchButton);
            }
        }

        /// <summary>
        /// Criteria are stored in the session before the query, so a later Initialize restores the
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

        /// <summary>
        /// Inverts the panel flag through its property, so the view is notified.
        /// </summary>
        private void ToogleExpandRechercheAvancee()
        {
            IsRechercheAvanceeExpanded = !IsRechercheAvanceeExpanded;
        }
        public IMvxCommand AjouterMeubleCommand
        {
            get
            {
                return new MvxCommand(AjouterMeuble);
            }
        }

        /// <summary>
        /// Opens the detail screen with a new, empty Meuble, which the detail view model receives
        /// as its parameter.
        /// </summary>
        private async void AjouterMeuble()
        {
            await ApplicationViewModel.Instance
                .Navigate<LesMeublesDetailViewModel, Meuble>(new Meuble());
        }

        public IMvxCommand ClickViderCriteresCommand
        {
            get
            {
                return new MvxCommand(ClickViderCriteres);
            }
        }

        /// <summary>
        /// Puts every criterion back to its default: text fields become empty, pickers null, and
        /// each tri-state group goes back to its "Tous" choice. The search then runs, which also
        /// stores the cleared criteria in the session.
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
        /// <summary>
        /// Shows the selection controls used for extraction.
        /// </summary>
        private bool _ExtractionVisible;
        public bool ExtractionVisible
        {
            get => _ExtractionVisible;
            set => SetProperty(ref _ExtractionVisible, value);
        }

        private bool _ExtractionTous = false;
        /// <summary>
        /// On a real change, the value is copied into SelectionPourExtraction only for rows with
        /// EstOnlineActif; other rows keep their current selection. The same rows are then put into
        /// a new collection and assigned to ListeMeubles, so the list binding sees a change and
        /// redraws the checkboxes. The flag is stored last.
        /// </summary>
        public bool ExtractionTous
        {
            get => _ExtractionTous;
            set
            {
                if (_ExtractionTous != value)
                {
                    if (ListeMeubles != null)
                    {
                        ObservableCollection<ElementListeMeublesViewModel> newList = new ObservableCollection<ElementListeMeublesViewModel>();
                        foreach (var meuble in this.ListeMeubles)
                        {
                            if (meuble.EstOnlineActif)
                                meuble.SelectionPourExtraction = value;
                            newList.Add(meuble);
                        }
                        this.ListeMeubles = newList;
                    }
                    SetProperty(ref _ExtractionTous, value);
                }
            }
        }
        public IMvxCommand ActiverExtraction
        {
            get
            {
                return new MvxCommand(onActiverExtraction);
            }
        }

        /// <summary>
        /// Shows the extraction controls and selects all eligible rows. When ExtractionTous is
        /// already true, its setter does nothing, so the row selections stay as they are.
        /// </summary>
        private void onActiverExtraction()
        {
            ExtractionVisible = true;
            ExtractionTous = true;
        }
        public IMvxCommand Extraire
        {
            get
            {
                return new MvxCommand(OnExtraire);
            }
        }

        /// <summary>
        /// Only rows that are both selected and online-active count. For example, 3 such rows give
        /// the text "ces 3 meublés", 1 gives "ce meublé", and 0 shows a toast and stops before any
        /// confirmation.
        /// </summary>
        private void OnExtraire()
        {
            var nbSelected = this.ListeMeubles.Where(meubleVM => meubleVM.SelectionPourExtraction && meubleVM.EstOnlineActif).Count();
            string sContent;

            if (nbSelected > 1)
                sContent = $"ces {nbSelected} meublés";
            else if (nbSelected == 1)
                sContent = "ce meublé";
            else
            {
                UserDialogs.Instance.Toast(new ToastConfig($"Vous devez sélectionner un ou plusieurs meublés"));
                return;
            }

            // The extraction runs only when the user accepts the dialog; the OnAction callback
            // awaits it.
            UserDialogs.Instance.Confirm(new ConfirmConfig
            {
                Message = $"Confirmez-vous la récupération en mode mobile de {sContent}",
                OnAction = async (result) => { if (result) await OnExtraireSuite(); }
            });
        }

        /// <summary>
        /// The selection is filtered again here, so rows changed while the dialog was open follow
        /// their current state. Rows are handled one at a time in list order, and BusyContent shows
        /// a busy message during the loop and is cleared afterwards.
        /// </summary>
        private async Task OnExtraireSuite()
        {
            var meublesSelected = this.ListeMeubles.Where(meubleVM => meubleVM.SelectionPourExtraction && meubleVM.EstOnlineActif);

            ApplicationViewModel.Instance.BusyContent = "Extraction du contact et de ses meublés...";

            foreach(var meuble in meublesSelected)
            {
                // Extracts the meublé for the current user; the last argument differs from the
                // contact call below.
                await this.MeubleManager.Extract(meuble.Id, ApplicationViewModel.Instance.Session.User.UtilisateurID, false);
                // The owner is used when present, otherwise the mandate holder; when both are
                // null, no contact is extracted for that row.
                var contactId = meuble.ProprietaireId ?? meuble.MandataireId;
                if (contactId != null)
                    await this.ContactManager.Extract(contactId.Value, ApplicationViewModel.Instance.Session.User.UtilisateurID, true);
            }

            ApplicationViewModel.Instance.BusyContent = null;

            // Reloads the list with the current criteria so the rows show their new state.
            await LoadMeubles();
        }

        #region Moteur Recherche
        /// <summary>
        /// Fills the four picker lists that the search fields bind to and that InitFromDto
        /// searches.
        /// </summary>
        private void ChargerMoteurRecherche()
        {
            GetListOTs();

            GetListTechnicien();

            GetListTerritoires();

            GetListCapacites();
        }







        /// <summary>
        /// Keeps cached territories whose OrganismeId matches the session's OrganismeID or equals
        /// Guid.Empty, then maps each to an ElementListe with its name and ID. Session.OrganismeID
        /// must have a value, since .Value is read.
        /// </summary>
        public void GetListTerritoires()
        {
            var territoiresOrga = CacheManager.Cache.LesTerritoires.Where(x => x.OrganismeId == ApplicationViewModel.Instance.Session.OrganismeID.Value || x.OrganismeId == Guid.Empty).ToList();
            var list = new List<ElementListe>();
            territoiresOrga.ForEach(x => list.Add(new ElementListe() { Libelle = x.Nom, Id = x.ID }));
            ListeTerritoires = list;
        }

        /// <summary>
        /// Same organism filter as the territories, applied to the cached tourist-office contacts;
        /// a null NomComplet becomes an empty label.
        /// </summary>
        public void GetListOTs()
        {
            var lesContactsOTsOrga = CacheManager.GetListOTs().Where(x => x.OrganismeId == ApplicationViewModel.Instance.Session.OrganismeID.Value || x.OrganismeId == Guid.Empty).ToList();
            var list = new List<ElementListe>();

            lesContactsOTsOrga.ForEach(x => list.Add(new ElementListe() { Libelle = (x.NomComplet ?? ""), Id = x.ID }));
            ListeOffices = list;
        }

        /// <summary>
        /// Technicians are requested by the logged-in user's OrganismeID rather than the session's,
        /// and that value must be present.
        /// </summary>
        public void GetListTechnicien()
        {
            var lestechniciensOrga = CacheManager.GetListTechnicien(ApplicationViewModel.Instance.Session.User.OrganismeID.Value);
            var list = new List<ElementListe>();
            lestechniciensOrga.ForEach(x => list.Add(new ElementListe() { Libelle = x.NomPrenom, Id = x.ID }));
            ListeTechniciens = list;
        }
        /// <summary>
        /// Builds capacities 1 to 10, then puts an entry with an empty label and Id -1 at the
        /// front, for 11 entries in all. Choosing that entry sends -1 as the capacity criterion,
        /// while clearing the criteria sends null.
        /// </summary>
        public void GetListCapacites()
        {
            var list = new List<ElementListeInt>();
            for (int i = 1; i < 11; i++)
            {
                list.Add(new ElementListeInt { Libelle = i.ToString(), Id = i });
            }
            list.Insert(0, new ElementListeInt { Libelle = "".ToString(), Id = -1 });
            ListeCapacites = list;
        }

        /// <summary>
        /// Maps the three "extrait" radio flags to a nullable bool: Oui gives true, else Non gives
        /// false, else null. isExtraitTous is not read.
        /// </summary>
        private bool? GetCritereExtrait()
        {
            if (isExtraitOui)
                return true;
            if (isExtraitNon)
                return false;
            return null;
        }

        /// <summary>
        /// Same tri-state mapping for the member ("adhérent") choice; Oui is checked before Non.
        /// </summary>
        private bool? GetCritereAdherent()
        {
            if (isAdherentOui)
                return true;

            if (isAdherentNon)
                return false;
            return null;
        }

        private string _Prestataire;

        public string Prestataire
        {
            get { return _Prestataire; }
            set { SetProperty(ref _Prestataire, value); }
        }
        private string _Denomination;

        public string Denomination
        {
            get { return _Denomination; }
            set { SetProperty(ref _Denomination, value); }
        }
        private string _CodePostal;

        public string CodePostal
        {
            get { return _CodePostal; }
            set { SetProperty(ref _CodePostal, value); }
        }
        private string _Commune;

        /// <summary>
        /// The getter returns uppercase text, so the criteria and the binding see uppercase, while
        /// the field keeps the typed text.
        /// </summary>
        public string Commune
        {
            get { return _Commune?.ToUpper(); }
            set { SetProperty(ref _Commune, value); }
        }

        /// <summary>
        /// Starts true so a new screen filters on no classification level; getCritereDto does not
        /// send this flag.
        /// </summary>
        private bool _isClassementTous = true;
        public bool isClassementTous
        {
            get { return _isClassementTous; }
            set { SetProperty(ref _isClassementTous, value); }
        }
        private bool _isClassementNC;
        public bool isClassementNC
        {
            get { return _isClassementNC; }
            set { SetProperty(ref _isClassementNC, value); }
        }
        private bool _isClassement1;
        public bool isClassement1
        {
            get { return _isClassement1; }
            set
            {
                SetProperty(ref _isClassement1, value);
            }
        }
        private bool _isClassement2;
        public bool isClassement2
        {
            get { return _isClassement2; }
            set
            {
                SetProperty(ref _isClassement2, value);
            }
        }
        private bool _isClassement3;
        public bool isClassement3
        {
            get { return _isClassement3; }
            set
            {
                SetProperty(ref _isClassement3, value);
            }
        }
        private bool _isClassement4;
        public bool isClassement4
        {
            get { return _isClassement4; }
            set
            {
                SetProperty(ref _isClassement4, value);
            }
        }
        private bool _isClassement5;
        public bool isClassement5
        {
            get { return _isClassement5; }
            set
            {
                SetProperty(ref _isClassement5, value);
            }
        }
        private string _Identifiant;

        public string Identifiant
        {
            get { return _Identifiant; }
            set { SetProperty(ref _Identifiant, value); }
        }

        private ElementListe _TerritoireSelectionne;
        public ElementListe TerritoireSelectionne
        {
            get { return _TerritoireSelectionne; }
            set
            {
                SetProperty(ref _TerritoireSelectionne, value);
            }
        }

        private ElementListe _TechnicienSelectionne;
        public ElementListe TechnicienSelectionne
        {
            get { return _TechnicienSelectionne; }
            set
            {
                SetProperty(ref _TechnicienSelectionne, value);
            }
        }

        private ElementListe _OfficeSelectionne;
        public ElementListe OfficeSelectionne
        {
            get { return _OfficeSelectionne; }
            set
            {
                SetProperty(ref _OfficeSelectionne, value);
            }
        }


        private string _VisiteAu;
        public string VisiteAu
        {
            get { return _VisiteAu; }
            set { SetProperty(ref _VisiteAu, value); }
        }
        private string _ClassementDu;
        public string ClassementDu
        {
            get { return _ClassementDu; }
            set { SetProperty(ref _ClassementDu, value); }
        }
        private string _ClassementAu;
        public string ClassementAu
        {
            get { return _ClassementAu; }
            set { SetProperty(ref _ClassementAu, value); }
        }
        private string _VisiteDu;
        public string VisiteDu
        {
            get { return _VisiteDu; }
            set { SetProperty(ref _VisiteDu, value); }
        }

        private bool _isAdherentTous = true;
        /// <summary>
        /// After SetProperty, a second notification is raised. SetProperty only notifies when the
        /// value changes, so this one fires even when the same value is set again.
        /// </summary>
        public bool isAdherentTous
        {
            get { return _isAdherentTous; }
            set { SetProperty(ref _isAdherentTous, value);
                RaisePropertyChanged(() => isAdherentTous);
            }
        }
        private bool _isAdherentOui;
        public bool isAdherentOui
        {
            get { return _isAdherentOui; }
            set { SetProperty(ref _isAdherentOui, value); }
        }
        private bool _isAdherentNon;
        public bool isAdherentNon
        {
            get { return _isAdherentNon; }
            set { SetProperty(ref _isAdherentNon, value); }
        }
        private bool _isExtraitTous = true;
        /// <summary>
        /// Same extra notification as isAdherentTous, for the "extrait" group.
        /// </summary>
        public bool isExtraitTous
        {
            get { return _isExtraitTous; }
            set
            {
                SetProperty(ref _isExtraitTous, value);
                RaisePropertyChanged(() => isExtraitTous);
            }
        }
        private bool _isExtraitOui;
        public bool isExtraitOui
        {
            get { return _isExtraitOui; }
            set { SetProperty(ref _isExtraitOui, value); }
        }
        private bool _isExtraitNon;
        public bool isExtraitNon
        {
            get { return _isExtraitNon; }
            set { SetProperty(ref _isExtraitNon, value); }
        }
        private List<ElementListe> _LesTerritoires;
        public List<ElementListe> ListeTerritoires
        {
            get { return _LesTerritoires; }
            set { SetProperty(ref _LesTerritoires, value); }
        }
        private List<ElementListe> _LesOTs;
        public List<ElementListe> ListeOffices
        {
            get { return _LesOTs; }
            set { SetProperty(ref _LesOTs, value); }
        }
        private List<ElementListe> _LesTechnicien;
        public List<ElementListe> ListeTechniciens
        {
            get { return _LesTechnicien; }
            set { SetProperty(ref _LesTechnicien, value); }
        }
        private List<ElementListeInt> _ListeCapacite;
        public List<ElementListeInt> ListeCapacites
        {
            get { return _ListeCapacite; }
            set { SetProperty(ref _ListeCapacite, value); }
        }
        private ElementListeInt _CapaciteSelectionne;
        public ElementListeInt CapaciteSelectionne
        {
            get { return _CapaciteSelectionne; }
            set { SetProperty(ref _CapaciteSelectionne, value); }
        }
        
        /// <summary>
        /// Builds the query object from the current fields. Prestataire and Denomination are
        /// trimmed; the other text fields are sent as they are. Pickers give their Id or null, and
        /// capacity is widened from int to long?. Date texts pass through ConvertTodate, and the
        /// two radio groups go through their tri-state helpers.
        /// </summary>
        public CriteresMeuble getCritereDto()
        {
            CriteresMeuble critereDTO = new CriteresMeuble
            {
                CriterePrestataire =Prestataire?.Trim(),
                CritereDenomination= Denomination?.Trim(),
                CritereCodePostal= CodePostal,
                CritereCommune= Commune,
               CritereCapacite= (long?)CapaciteSelectionne?.Id,
            CritereIdentifiant=Identifiant,
                CritereTerritoire=TerritoireSelectionne?.Id,
                CritereTechnicien = TechnicienSelectionne?.Id,
                CritereOfficeTourisme = OfficeSelectionne?.Id,
               CritereAdherent = GetCritereAdherent(),
                CritereClassementNC = isClassementNC,
                CritereClassement1 = isClassement1,
                CritereClassement2 = isClassement2,
                CritereClassement3 = isClassement3,
                CritereClassement4 = isClassement4,
                CritereClassement5 = isClassement5,
                CritereVisiteDu = ConvertTodate(VisiteDu),
                CritereVisiteAu = ConvertTodate(VisiteAu),
                CritereClassementDu = ConvertTodate(ClassementDu),
                CritereClassementAu = ConvertTodate(ClassementAu),
                CritereExtrait = GetCritereExtrait()
            };
            return critereDTO;
        }
        /// <summary>
        /// Reverses getCritereDto. Picker selections are found by Id in the lists, so
        /// ChargerMoteurRecherche must run first, and an Id that is not in a list leaves that
        /// picker empty. The Oui/Non flags and date texts are only set when the saved value is
        /// present; otherwise they keep their current state.
        /// </summary>
        public  void InitFromDto(CriteresMeuble criteres)
        {
            Prestataire = criteres.CriterePrestataire;
             Denomination = criteres.CritereDenomination;
            CodePostal = criteres.CritereCodePostal;
            Commune = criteres.CritereCommune;
            TechnicienSelectionne = ListeTechniciens.FirstOrDefault(x => x.Id == criteres.CritereTechnicien);
            CapaciteSelectionne = ListeCapacites.FirstOrDefault(x => x.Id == criteres.CritereCapacite);
             Identifiant = criteres.CritereIdentifiant;
             TerritoireSelectionne = ListeTerritoires.FirstOrDefault(x => x.Id == criteres.CritereTerritoire);
             OfficeSelectionne = ListeOffices.FirstOrDefault(x => x.Id == criteres.CritereOfficeTourisme);
            // A null saved value selects "Tous"; a true value then selects Oui, and a false value
            // selects Non.
            isAdherentTous = criteres.CritereAdherent == null;
            if (criteres.CritereAdherent != null)
            {
                isAdherentOui = criteres.CritereAdherent == true;
               isAdherentNon= criteres.CritereAdherent == false;
            }
           
            isClassementNC = criteres.CritereClassementNC;
            isClassement1 = criteres.CritereClassement1;
             isClassement2 = criteres.CritereClassement2;
             isClassement3 = criteres.CritereClassement3;
             isClassement4 = criteres.CritereClassement4;
             isClassement5 = criteres.CritereClassement5;
            if ( criteres.CritereVisiteDu != null)
            {
                // Dates are shown as day/month/year; they parse back through ConvertTodate under
                // the current culture.
                VisiteDu = criteres.CritereVisiteDu?.ToString("dd/MM/yyyy");
            }
            if (criteres.CritereVisiteAu != null)
            {
                VisiteAu = criteres.CritereVisiteAu?.ToString("dd/MM/yyyy");
            }
            if(criteres.CritereClassementDu != null)
            {
                ClassementDu = criteres.CritereClassementDu?.ToString("dd/MM/yyyy");
            }
            if(criteres.CritereClassementAu != null)
            {
                ClassementAu = criteres.CritereClassementAu?.ToString("dd/MM/yyyy");
            }
               isExtraitTous =  criteres.CritereExtrait == null;
            if (criteres.CritereExtrait != null)
            {
                isExtraitOui = criteres.CritereExtrait == true;
                isExtraitNon = criteres.CritereExtrait == false;
            }
        }

        /// <summary>
        /// Stores the criteria as they are now, read back by Initialize through
        /// Session.RechercheMeuble.
        /// </summary>
        private void SaveSearch()
        {
            ApplicationViewModel.Instance.Session.RechercheMeuble = getCritereDto();
        }

        #endregion


    }
}
