using Jalvoto.Glam.Models;
using MvvmCross;
using MvvmCross.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Jalvoto.Glam.Mobile.Core.Services.Manager;
using System.Threading.Tasks;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Jalvoto.Glam.Mobile.Core.Attributes;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesProprietaires;
using Jalvoto.Glam.Mobile.Core.Helpers;
using System.Globalization;
using Jalvoto.Glam.Models.DTO.Recherche;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesVisites;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Mobile.Core.Extension;
using Jalvoto.Glam.Models.Extensions;
using Jalvoto.Glam.Moteur.XML;
using Jalvoto.Glam.Moteur.Models;
using Jalvoto.Glam.Models.DTO;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesMeubles
{
    [Navigation("Jalvoto.Glam.Mobile.Forms.Navigation.LesMeubles.LesMeublesDetailView")]
    public class LesMeublesDetailViewModel : BaseViewModel<Meuble>
    {
        /// <summary>
        /// Territory picker entry.
        /// </summary>
        public class ElementListeTerritoire
        {
            public string Libelle { get; set; }
            public Guid TerritoireId { get; set; }
        }

        /// <summary>
        /// Tourist office picker entry.
        /// </summary>
        public class ElementListeOffice
        {
            public string Libelle { get; set; }
            public Guid OfficeId { get; set; }
        }

        IContactManager ContactManager { get; set; }
        IMeubleManager MeubleManager { get; set; }
        IVisiteManager VisiteManager { get; set; }

        public LesMeublesDetailViewModel()
        {
            ContactManager = new ApiContactManager();
            MeubleManager = new ApiMeubleManager();
            VisiteManager = new ApiVisiteManager();
            // The data source is fixed once, at construction: local managers in local mode, API
            // managers otherwise.
            if (ApplicationViewModel.Instance.IsLocal)
            {
                ContactManager = new LocalContactManager();
                MeubleManager = new LocalMeubleManager();
                VisiteManager = new LocalVisiteManager();
            }
        }

        #region Du support BaseViewModel

        /// <summary>
        /// Refresh reloads the visits before the base refresh, then clears the pending-change flag.
        /// </summary>
        public async override Task RefreshData()
        {
            await InitVisite();
            await base.RefreshData();
            IsMajEnCours = false;
        }

        public async override Task Initialize()
        {
            await base.Initialize();
            ListeProprietaires = new List<ElementListeProprietaires>();
            ListeMandataires = new List<ElementListeProprietaires>();
            // A brand-new rental, with neither a server nor a provisional id, defaults to the
            // furnished-rental type.
            if (Business.MeubleID == Guid.Empty && Business.MeubleIDProvisoire == Guid.Empty)
                Business.MeubTypeMeuble = eTypeMeuble.MeubleTourisme;
            if (Business.ProprietaireID != null)
            {
                Business.Proprietaire = await ContactManager.GetContact(Business.ProprietaireID.Value);
                ProprietaireSelectionne = new ElementListeProprietaires()
                {
                    ContID = Business.Proprietaire.ContactID,
                    Libelle = Business.Proprietaire.ContNom?.ToUpper() + " " + Business.Proprietaire.ContPrenom + " - " + Business.Proprietaire.ContCommNom
                };
                // For an unsaved rental the requester nature is taken from the contact's type. The
                // agent block runs afterwards, so the agent's type wins when both contacts are
                // set.
                if (Business.MeubleID == Guid.Empty)
                    Business.MeubNatureDemandeur = (int)Business.Proprietaire.ContType;
            }
            if (Business.MandataireID != null)
            {
                // Offline the agent may not be in the local store (only the owner is extracted): the copy kept with the meublé stands in.
                Business.Mandataire = await ContactManager.GetContact(Business.MandataireID.Value) ?? Business.Mandataire;
                isMandataireExiste = Business.Mandataire != null;
                MandataireSelectionne = new ElementListeProprietaires()
                {
                    ContID = Business.Mandataire.ContactID,
                    Libelle = Business.Mandataire.ContRaisonSociale + " - " + Business.Mandataire.ContCommNom
                };
                if (Business.MeubleID == Guid.Empty)
                    Business.MeubNatureDemandeur = (int)Business.Mandataire.ContType;
            }
            if (Business.CommuneID != null)
            {
                // The cache is matched on both commune id and postal code. When nothing matches,
                // the selection keeps null ids and its label is a single space.
                var communeSelectionne = Jalvoto.Glam.Mobile.Core.Services.Manager.CacheManager.Cache.LesCommunes.FirstOrDefault(x => x.ID == Business.CommuneID && x.CodePostal == Business.MeubCodePostal);
                CommuneSelectionnee = new ComboBoxHelper.ElementListeCommune()
                {
                    CommuneID = communeSelectionne?.ID,
                    CodePostalID = communeSelectionne?.CodePostal,
                    Libelle = communeSelectionne?.CodePostal + " " + communeSelectionne?.Nom,
                    LibelleCommune = communeSelectionne?.Nom
                };
            }
            if (Business.UtilisateurId != null)
            {
                TechnicienSelectionne = LesTechniciens.FirstOrDefault(x => x.TechnicienId == Business.UtilisateurId);
            }
            if (Business.MeubEtage != null)
            {
                EtageSelectionne = LesEtages.FirstOrDefault(x => x.Value == Business.MeubEtage);
            }
            if (Business.CentraleResaID != null)
            {
                CentraleReservationSelectionne = LesCentralesReservations.FirstOrDefault(x => x.ID == Business.CentraleResaID);
            }
            // Order matters. InitVisite needs the owner and agent selections made above for the
            // duplicable-visit query. The tabs depend on the existence flags set by
            // VerifierPresenceContact. IsMajEnCours is reset last, because the setters above can
            // change it.
            await InitTerritoire();
            await ConstruireListeOffice();
            ConstruireListeClassement();
            await InitVisite();

            await VerifierPresenceContact();

            ConstruireOnglet();
            InitCommune();
            IsMajEnCours = false;
        }
        #endregion

        #region Annexe
        private bool _IsPopupOuverte = false;
        public bool IsPopupOuverte { get { return _IsPopupOuverte; } set { _IsPopupOuverte = value; RaisePropertyChanged("IsPopupOuverte"); } }

        private async Task VerifierPresenceContact()
        {
            if (Business?.ProprietaireID != null)
                isProprietaireExiste = !ApplicationViewModel.Instance.IsLocal || (ApplicationViewModel.Instance.IsLocal && await ContactManager.GetContact(Business.ProprietaireID.Value) != null);
            if (Business?.MandataireID != null)
                isMandataireExiste = !ApplicationViewModel.Instance.IsLocal || (ApplicationViewModel.Instance.IsLocal && await ContactManager.GetContact(Business.MandataireID.Value) != null);
        }

        private List<ElementListeTerritoire> _ListeTerritoire;
        private ElementListeTerritoire _TerritoireSelectionne;
        private void ConstruireOnglet()
        {
            // Both tabs are enabled only when all three required-field rules hold.
            var isApperantContent = IsRequiredDemandeurSet && IsRequiredMandataireSet
                    && IsRequiredProprietaireSet;
            var onglets = new List<Tuple<string, bool>>()
            {
                new Tuple<string, bool>("Coordonnées", isApperantContent),
                new Tuple<string, bool>("Visites", isApperantContent)
            };
            InitOnglets(onglets);
        }

        private async Task InitVisite()
        {
            // Visits are looked up by the server id or, failing that, the provisional id. When
            // both are empty, both lists stay empty.
            var MeubleId = Business.MeubleID != Guid.Empty ? Business.MeubleID : Business.MeubleIDProvisoire;
            ListeVisites = new ObservableCollection<ElementListeGroupementVisitesViewModel>();
            if (MeubleId != Guid.Empty)
            {
                var visites = await VisiteManager.GetListVisiteAvecMeuble(MeubleId);
                ListeVisites = new ObservableCollection<ElementListeGroupementVisitesViewModel>(ListeVisiteHelper.RegrouperVisites(this, visites, MeubleManager, VisiteManager));
            }
            ListeVisitesDuplicables = new ObservableCollection<ElementListeGroupementVisitesViewModel>();
            if (MeubleId != Guid.Empty)
            {
                // Guid.Empty stands in for an owner or agent that is not selected.
                var visitesDuplicables = await VisiteManager.GetListVisiteProprietaireOuMandataire(ProprietaireSelectionne?.ContID ?? Guid.Empty, MandataireSelectionne?.ContID ?? Guid.Empty);
                ListeVisitesDuplicables = new ObservableCollection<ElementListeGroupementVisitesViewModel>(ListeVisiteHelper.RegrouperVisites(this, visitesDuplicables, MeubleManager, VisiteManager));
            }
            // The duplicate popup is closed after every reload of the visit lists.
            IsPopupOuverte = false;
        }

        /// <summary>
        /// Reloads both visit lists whenever the visit data changes.
        /// </summary>
        public override async void OnVisitesChanged()
        {
            await InitVisite();
        }

        async Task InitTerritoire()
        {
            // Keeps the territories of the session's organisation plus those with an empty
            // organisation id, which are shown to every organisation.
            var territoires = Jalvoto.Glam.Mobile.Core.Services.Manager.CacheManager.Cache.LesTerritoires.Where(x => x.OrganismeId == ApplicationViewModel.Instance.Session.OrganismeID.Value || x.OrganismeId == Guid.Empty).ToList();
            List<ElementListeTerritoire> _lExtras = new List<ElementListeTerritoire>();
            territoires.ForEach(x => _lExtras.Add(new ElementListeTerritoire()
            {
                Libelle = x.Nom,
                TerritoireId = x.ID
            }));
            ListeTerritoire = _lExtras;
            // An empty GUID is treated the same as no territory.
            if (Business.TerritoireID != null && Business.TerritoireID != Guid.Empty)
            {
                if (Business.TerritoireID != null)
                {
                    TerritoireSelectionne = ListeTerritoire?.Where(x => Business.TerritoireID == x.TerritoireId)?.FirstOrDefault();
                    await RaisePropertyChangedWithTrace(() => TerritoireSelectionne);
                }
            }
        }
        /// <summary>
        /// Raises the selection too, so the picker shows it again after the list is replaced.
        /// </summary>
        public List<ElementListeTerritoire> ListeTerritoire { get { return _ListeTerritoire; } set { if (_ListeTerritoire != value) { SetProperty(ref _ListeTerritoire, value); RaisePropertyChangedWithTrace(() => TerritoireSelectionne); } } }
        public ElementListeTerritoire TerritoireSelectionne
        {
            get { return _TerritoireSelectionne; }
            set
            {
                if (_TerritoireSelectionne != value)
                {
                    _TerritoireSelectionne = value;
                    // Business follows the picker; a null selection clears TerritoireID.
                    Business.TerritoireID = value?.TerritoireId;
                    SetProperty(ref _TerritoireSelectionne, value);
                }
            }
        }

        private List<ElementListeOffice> _ListeOffice;
        private ElementListeOffice _OfficeSelectionne;

        async Task ConstruireListeOffice()
        {
            var offices = Jalvoto.Glam.Mobile.Core.Services.Manager.CacheManager.GetListOTs().Where(x => x.OrganismeId == ApplicationViewModel.Instance.Session.OrganismeID.Value || x.OrganismeId == Guid.Empty).ToList();
            List<ElementListeOffice> _lExtras = new List<ElementListeOffice>();
            offices.ForEach(x => _lExtras.Add(new ElementListeOffice()
            {
                Libelle = x.GetNomPrenomCommune(),
                OfficeId = x.ID.Value
            }));
            // Offices are sorted by their display label.
            ListeOffice = _lExtras.OrderBy(x => x.Libelle).ToList();
            // An empty GUID is treated the same as no office.
            if (Business.OfficeTourismeID != null && Business.OfficeTourismeID != Guid.Empty)
            {
                if (Business.OfficeTourismeID != null)
                {
                    OfficeSelectionne = ListeOffice?.Where(x => Business.OfficeTourismeID == x.OfficeId)?.FirstOrDefault();
                    await RaisePropertyChangedWithTrace(() => OfficeSelectionne);
                }
            }
        }
        public List<ElementListeOffice> ListeOffice { get { return _ListeOffice; } set { if (_ListeOffice != value) { SetProperty(ref _ListeOffice, value); RaisePropertyChangedWithTrace(() => OfficeSelectionne); } } }
        public ElementListeOffice OfficeSelectionne
        {
            get { return _OfficeSelectionne; }
            set
            {
                if (_OfficeSelectionne != value)
                {
                    _OfficeSelectionne = value;
                    Business.OfficeTourismeID = value?.OfficeId;
                    SetProperty(ref _OfficeSelectionne, value);
                }
            }
        }

        private List<ElementListeProprietaires> _ListeProprietaires;
        public List<ElementListeProprietaires> ListeProprietaires
        {
            get
            {
                // When the list is empty, the getter puts the current selection back into it, so
                // the picker can still show it. This relies on Initialize having set a non-null
                // list first.
                if (!_ListeProprietaires.Any() && ProprietaireSelectionne != null)
                    _ListeProprietaires.Add(ProprietaireSelectionne);
                return _ListeProprietaires;
            }
            set { if (_ListeProprietaires != value) { SetProperty(ref _ListeProprietaires, value); } }
        }

        private ObservableCollection<ElementListeGroupementVisitesViewModel> _ListeVisites;
        public ObservableCollection<ElementListeGroupementVisitesViewModel> ListeVisites
        {
            get
            {
                return _ListeVisites;
            }
            set
            {
                if (_ListeVisites != value)
                {
                    SetProperty(ref _ListeVisites, value);
                    RaisePropertyChanged(() => ReclassementVisible);
                }
            }
        }

        private ObservableCollection<ElementListeGroupementVisitesViewModel> _ListeVisitesDuplicables;
        public ObservableCollection<ElementListeGroupementVisitesViewModel> ListeVisitesDuplicables
        {
            get
            {
                if (_ListeVisitesDuplicables == null)
                    _ListeVisitesDuplicables = new ObservableCollection<ElementListeGroupementVisitesViewModel>();
                return _ListeVisitesDuplicables;
            }
            set
            {
                if (_ListeVisitesDuplicables != value)
                {
                    SetProperty(ref _ListeVisitesDuplicables, value);
                    RaisePropertyChanged(() => DupliquerVisible);
                }
            }
        }
        #endregion

        #region Proprietaire
        /// <summary>
        /// Runs unawaited from the setter. The contact is attached only when isProprietaireSet
        /// holds, and is cleared when nothing is selected.
        /// </summary>
        private async void UpdateProprietaire()
        {
            if (ProprietaireSelectionne == null)
                Business.Proprietaire = null;
            else
            {
                var tmpProprietaire = await ContactManager.GetContact(ProprietaireSelectionne.ContID);
                if (tmpProprietaire != null)
                    Business.Proprietaire = isProprietaireSet ? tmpProprietaire : null;
            }
            await RaisePropertyChangedWithTrace(() => NomProprietaire);
        }

        private ElementListeProprietaires _ProprietaireSelectionne;

        public ElementListeProprietaires ProprietaireSelectionne
        {
            get { return _ProprietaireSelectionne; }
            set
            {
                if (_ProprietaireSelectionne != value)
                {
                    // The id is written and the existence flag set before the dependent properties
                    // are raised and the contact is reloaded.
                    Business.ProprietaireID = value?.ContID;
                    SetProperty(ref _ProprietaireSelectionne, value);
                    isProprietaireExiste = value != null;
                    RaisePropertyChangedWithTrace(() => isProprietaireSet);
                    RaisePropertyChanged(() => IsRequiredProprietaireSet);
                    UpdateProprietaire();
                }
            }
        }
        private string _StringRechercheProprietaire;
        public string StringRechercheProprietaire
        {
            get { return _StringRechercheProprietaire; }
            set
            {
                if (_StringRechercheProprietaire != value)
                {
                    _StringRechercheProprietaire = value;
                    SetProperty(ref _StringRechercheProprietaire, value);
                    // A search runs only when exactly 3 characters are reached. Typing further
                    // keeps those results, and going below 3 empties the list.
                    if (value.Length == 3)
                    {
                        RefreshListeProprietaires(value);
                    }
                    else if (value.Length < 3)
                    {
                        if (ListeProprietaires?.Count != 0)
                        {
                            ListeProprietaires = new List<ElementListeProprietaires>();
                            RaisePropertyChangedWithTrace(() => ListeProprietaires);
                        }
                    }
                }
            }
        }
        public async Task RefreshListeProprietaires(string nom)
        {
            var listProprietaires = new List<ElementListeProprietaires>();
            // At most 10 contacts of type 1 (the same code as the owner option), matched on the
            // lower-cased name.
            var crit = new CriteresContact()
            {
                PageSize = 10,
                StartIndex = 0,
                Nom = nom.ToLower(),
                ContType = 1
            };
            var resul = await ContactManager.GetList(crit);
            resul.Item2.OrderBy(x => x.ContNom).ToList().ForEach(x => listProprietaires.Add(new ElementListeProprietaires()
            {
                ContID = x.ContactID,
                Libelle = x.ContNom?.ToUpper() + " " + x.ContPrenom + " - " + x.ContCommNom
            }));
            ListeProprietaires = listProprietaires;
        }
        #endregion

        #region Mandataire

        private List<ElementListeProprietaires> _ListeMandataires;

        public List<ElementListeProprietaires> ListeMandataires
        {
            get
            {
                if (!_ListeMandataires.Any() && MandataireSelectionne != null)
                    _ListeMandataires.Add(MandataireSelectionne);
                return _ListeMandataires;
            }
            set { if (_ListeMandataires != value) { SetProperty(ref _ListeMandataires, value); } }
        }

        private ElementListeProprietaires _MandataireSelectionne;

        public ElementListeProprietaires MandataireSelectionne
        {
            get { return _MandataireSelectionne; }
            set
            {
                if (_MandataireSelectionne != value)
                {
                    Business.MandataireID = value?.ContID;
                    SetProperty(ref _MandataireSelectionne, value);
                    isMandataireExiste = value != null;
                    RaisePropertyChanged(() => IsRequiredMandataireSet);
                    RaisePropertyChangedWithTrace(() => isMandataireSet);
                }
            }
        }

        private string _StringRechercheMandataire;
        public string StringRechercheMandataire
        {
            get { return _StringRechercheMandataire; }
            set
            {
                if (_StringRechercheMandataire != value)
                {
                    _StringRechercheMandataire = value;
                    SetProperty(ref _StringRechercheMandataire, value);
                    if (value.Length == 3)
                    {
                        RefreshListeMandataires(value);
                    }
                    else if (value.Length < 3)
                    {
                        if (ListeMandataires?.Count != 0)
                        {
                            ListeMandataires = new List<ElementListeProprietaires>();
                            RaisePropertyChangedWithTrace(() => ListeMandataires);
                        }
                    }
                }
            }
        }
        public async Task RefreshListeMandataires(string nom)
        {
            var listeMandataires = new List<ElementListeProprietaires>();
            // Same search as for owners, but for contact type 2 (the same code as the agent
            // option).
            var crit = new CriteresContact()
            {
                PageSize = 10,
                StartIndex = 0,
                Nom = nom.ToLower(),
                ContType = 2
            };
            var resul = await ContactManager.GetList(crit);
            resul.Item2.OrderBy(x => x.ContNom).ToList().ForEach(x => listeMandataires.Add(new ElementListeProprietaires()
            {
                ContID = x.ContactID,
                Libelle = string.IsNullOrWhiteSpace(x.ContRaisonSociale) ? x.ContNom.ToUpper() + " " + x.ContPrenom + " - " + x.ContCommNom : $"{x.ContRaisonSociale} - {x.ContCommNom}"
            }));
            ListeMandataires = listeMandataires;
        }
        #endregion
        #region Commune
        private string _StringRechercheCommune;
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
                    // Filters only at exactly 4 characters, as a case-insensitive substring of the
                    // "postal code + name" label.
                    if (value.Length == 4)
                    {
                        ListeCommuneFiltrees = ComboBoxHelper.GetCommunes().Where(x =>
                        x.Libelle.ToLower().Contains(value.ToLower())).ToList();
                        RaisePropertyChangedWithTrace(() => ListeCommuneFiltrees);
                    }
                }
            }
        }
        private ComboBoxHelper.ElementListeCommune _CommuneSelectionnee;
        public ComboBoxHelper.ElementListeCommune CommuneSelectionnee
        {
            get
            {
                return _CommuneSelectionnee;
            }
            set
            {
                if (_CommuneSelectionnee != value)
                {
                    _CommuneSelectionnee = value;
                    // A null selection leaves the rental's commune and postal code unchanged.
                    if (value != null && (Business.CommuneID != value.CommuneID || Business.MeubCodePostal != value.CodePostalID))
                    {
                        Business.CommuneID = value.CommuneID;
                        Business.MeubCodePostal = value.CodePostalID;
                    }
                    SetProperty(ref _CommuneSelectionnee, value);
                    RaisePropertyChanged(() => NomEtablissement);
                    RaisePropertyChangedWithTrace(() => CommuneSelectionnee);
                    RaisePropertyChangedWithTrace(() => CodeInsee);
                }
            }
        }
        public string CodeInsee
        {
            get
            {
                return "Code INSEE : " + Business.CommuneID;
            }
        }
        private List<ComboBoxHelper.ElementListeCommune> _ListeCommuneFiltrees;
        public List<ComboBoxHelper.ElementListeCommune> ListeCommuneFiltrees { get { return _ListeCommuneFiltrees; } set { SetProperty(ref _ListeCommuneFiltrees, value); } }
        void InitCommune()
        {
            ListeCommuneFiltrees = new List<ComboBoxHelper.ElementListeCommune>();
            // Seeds the filtered list with the current commune so the picker can display it.
            if (!string.IsNullOrEmpty(Business.CommuneID))
            {
                CommuneSelectionnee = ComboBoxHelper.GetCommunes().FirstOrDefault(x => x.CommuneID == Business.CommuneID && x.CodePostalID == Business.MeubCodePostal);
                ListeCommuneFiltrees.Add(CommuneSelectionnee);
            }
        }
        #endregion
        #region Données
        public bool isMandataireExiste { get; set; } = false;
        public bool isMandataireSet
        {
            get
            {
                return MandataireSelectionne != null;
            }
        }
        public bool isProprietaireExiste { get; set; } = false;
        public bool isProprietaireSet
        {
            get
            {
                return isProprietaireExiste && ProprietaireSelectionne != null;
            }
        }

        public bool IsRequiredProprietaireSet
        {
            get
            {
                // Satisfied when the requester is the agent, or when no requester is chosen.
                // Otherwise, with owner (1) or responsible (16) ticked, an owner must be selected
                // and known to exist.
                return (isProprietaireSet && (IsProprietaireChecked || IsResponsableChecked)) || IsMandataireChecked || !IsRequiredDemandeurSet;
            }
        }

        public bool IsRequiredMandataireSet
        {
            get
            {
                // Only the agent case (2) needs a selected agent. Owner or responsible ticked, or
                // no requester at all, satisfies it.
                return (IsMandataireChecked && isMandataireSet) || IsProprietaireChecked || IsResponsableChecked || !IsRequiredDemandeurSet;
            }
        }

        public bool IsRequiredDemandeurSet
        {
            get
            {
                return IsMandataireChecked || IsProprietaireChecked || IsResponsableChecked;
            }
        }

        /// <summary>
        /// MeubNatureDemandeur behaves like a radio group over 1, 2 and 16. Setting false does
        /// nothing; the value only changes when another option is set true.
        /// </summary>
        public bool IsProprietaireChecked
        {
            get { return Business.MeubNatureDemandeur == 1; }
            set
            {
                if (value)
                {
                    Business.MeubNatureDemandeur = 1;
                    RaisePropertyChanged(() => IsRequiredMandataireSet);
                    RaisePropertyChanged(() => IsRequiredProprietaireSet);
                    RaisePropertyChanged(() => IsRequiredDemandeurSet);
                    RaisePropertyChangedWithTrace(() => IsProprietaireChecked);
                }
            }
        }

        public bool IsMandataireChecked
        {
            get { return Business.MeubNatureDemandeur == 2; }
            set
            {
                if (value)
                {
                    Business.MeubNatureDemandeur = 2;
                    RaisePropertyChanged(() => IsRequiredMandataireSet);
                    RaisePropertyChanged(() => IsRequiredProprietaireSet);
                    RaisePropertyChanged(() => IsRequiredDemandeurSet);
                    RaisePropertyChangedWithTrace(() => IsMandataireChecked);
                }
            }
        }

        public bool IsResponsableChecked
        {
            get { return Business.MeubNatureDemandeur == 16; }
            set
            {
                if (value)
                {
                    Business.MeubNatureDemandeur = 16;
                    RaisePropertyChanged(() => IsRequiredMandataireSet);
                    RaisePropertyChanged(() => IsRequiredProprietaireSet);
                    RaisePropertyChanged(() => IsRequiredDemandeurSet);
                    RaisePropertyChangedWithTrace(() => IsResponsableChecked);
                }
            }
        }

        #endregion

        #region Coordonnées
        public Guid MeubleID
        {
            get { return Business.MeubleID; }
        }
        public string NomMeuble
        {
            get { return Business.NomMeuble; }
        }

        public string Adresse1
        {
            get { return Business.MeubAdresse1; }
            set
            {
                if (Business.MeubAdresse1 != value)
                {
                    Business.MeubAdresse1 = value;
                    RaisePropertyChangedWithTrace(() => Adresse1);
                    RaisePropertyChanged(() => NomEtablissement);
                }
            }
        }
        public string NomEtablissement
        {
            get
            {
                // Shows address line 1 when set. Otherwise it joins lines 2 and 3, the postal code
                // and the commune name.
                if (string.IsNullOrEmpty(Business.MeubAdresse1))
                {
                    return Business.MeubAdresse2 + " " + Business.MeubAdresse3 + " " + Business.MeubCodePostal + " " + Business.Commune?.CommNom;
                }
                return Business.MeubAdresse1;
            }
        }
        public string NomProprietaire
        {
            get
            {
                return Business.Proprietaire == null ? string.Empty : Business.Proprietaire.ContPrenom + " " + Business.Proprietaire.ContNom;
            }
        }
        public string Adresse2
        {
            get { return Business.MeubAdresse2; }
            set
            {
                if (Business.MeubAdresse2 != value)
                {
                    Business.MeubAdresse2 = value;
                    RaisePropertyChangedWithTrace(() => Adresse2);
                    RaisePropertyChanged(() => NomEtablissement);
                }
            }
        }
        public string Adresse3
        {
            get { return Business.MeubAdresse3; }
            set
            {
                if (Business.MeubAdresse3 != value)
                {
                    Business.MeubAdresse3 = value;
                    RaisePropertyChangedWithTrace(() => Adresse3);
                    RaisePropertyChanged(() => NomEtablissement);
                }
            }
        }
        public bool isAdherent
        {
            // A null membership flag reads as not a member.
            get { return Business.MeubAdherentOT.GetValueOrDefault(); }
            set
            {
                // Unticking membership also clears the tourist office.
                if (!value)
                {
                    OfficeSelectionne = null;
                }
                Business.MeubAdherentOT = value;
                RaisePropertyChangedWithTrace(() => isAdherent);
                RaisePropertyChangedWithTrace(() => isAdherentEtModifiable);
                RaisePropertyChangedWithTrace(() => OfficeSelectionne);
            }
        }
        public bool isAdherentEtModifiable
        {
            get { return isAdherent && EstModifiable; }
        }
        public string NumeroMeuble
        {
            get { return Business.MeubNumeroMeuble; }
            set
            {
                if (Business.MeubNumeroMeuble != value)
                {
                    Business.MeubNumeroMeuble = value;
                    RaisePropertyChangedWithTrace(() => NumeroMeuble);
                }
            }
        }
        public string Identifiant
        {
            get { return Business.MeubIdExterne; }
            set
            {
                if (Business.MeubIdExterne != value)
                {
                    Business.MeubIdExterne = value;
                    RaisePropertyChangedWithTrace(() => Identifiant);
                }
            }
        }
        public string Observations
        {
            get { return Business.MeubObservations; }
            set
            {
                if (Business.MeubObservations != value)
                {
                    Business.MeubObservations = value;
                    RaisePropertyChangedWithTrace(() => Observations);
                }
            }
        }

        public int? NbPersonnes
        {
            get { return Business.MeubNbPersonnes; }
            set
            {
                if (Business.MeubNbPersonnes != value)
                {
                    Business.MeubNbPersonnes = value;
                    RaisePropertyChangedWithTrace(() => NbPersonnes);
                }
            }
        }

        public int? NbPieces
        {
            get { return Business.MeubNbPieces; }
            set
            {
                if (Business.MeubNbPieces != value)
                {
                    Business.MeubNbPieces = value;
                    RaisePropertyChangedWithTrace(() => NbPieces);
                }
            }
        }
        public string Surface
        {
            get
            {
                return Business.MeubSurface.ToString();
            }
            set
            {
                // Dots become commas before parsing. Text that does not parse leaves the stored
                // surface unchanged.
                if (Business.MeubSurface.ToString() != value)
                {
                    if (double.TryParse(value.Replace(".", ","), out double surfaceTmp))
                        Business.MeubSurface = surfaceTmp;
                }
            }
        }

        public bool IsMaison
        {
            get { return Business.MeubType.HasValue && Business.MeubType == eTypeLogement.Maison; }
            set
            {
                if (value)
                {
                    // A detached house has no floor, so the floor is cleared.
                    Business.MeubType = eTypeLogement.Maison;
                    Business.MeubEtage = null;
                }
                RaisePropertyChangedWithTrace(() => IsMaison);
                RaisePropertyChangedWithTrace(() => IsAppartement);
                RaisePropertyChangedWithTrace(() => IsLoft);
                RaisePropertyChangedWithTrace(() => IsStudio);
            }
        }
        public bool IsAppartement
        {
            get
            {
                // Loft and studio also count as apartments.
                return Business.MeubType.HasValue && (Business.MeubType == eTypeLogement.Appartement || Business.MeubType == eTypeLogement.Loft || Business.MeubType == eTypeLogement.Studio);
            }
            set
            {
                if (value)
                    Business.MeubType = eTypeLogement.Appartement;
                RaisePropertyChangedWithTrace(() => IsMaison);
                RaisePropertyChangedWithTrace(() => IsAppartement);
                RaisePropertyChangedWithTrace(() => IsAppartement2);
                RaisePropertyChangedWithTrace(() => IsLoft);
                RaisePropertyChangedWithTrace(() => IsStudio);
            }
        }
        public bool IsAppartement2
        {
            get
            {
                return IsAppartement && EstModifiable;
            }
        }
        public bool IsLoft
        {
            get { return Business.MeubType.HasValue && Business.MeubType == eTypeLogement.Loft; }
            set
            {
                if (value)
                {
                    Business.MeubType = eTypeLogement.Loft;
                    RaisePropertyChangedWithTrace(() => IsLoft);
                    RaisePropertyChangedWithTrace(() => IsStudio);
                }
                else
                {
                    // Unticking loft falls back to a plain apartment only if loft was the current
                    // type.
                    if (Business.MeubType == eTypeLogement.Loft)
                        Business.MeubType = eTypeLogement.Appartement;
                    RaisePropertyChangedWithTrace(() => IsLoft);
                }
            }
        }
        public bool IsStudio
        {
            get { return Business.MeubType.HasValue && Business.MeubType == eTypeLogement.Studio; }
            set
            {
                if (value)
                {
                    Business.MeubType = eTypeLogement.Studio;
                    RaisePropertyChangedWithTrace(() => IsLoft);
                    RaisePropertyChangedWithTrace(() => IsStudio);
                }
                else
                {
                    // Unticking studio falls back to a plain apartment only if studio was the
                    // current type.
                    if (Business.MeubType == eTypeLogement.Studio)
                        Business.MeubType = eTypeLogement.Appartement;
                    RaisePropertyChangedWithTrace(() => IsStudio);
                }
            }
        }
        public bool IsTypeMeubleTourismeChecked
        {
            get { return Business.MeubTypeMeuble == eTypeMeuble.MeubleTourisme; }
            set
            {
                if (value)
                {
                    Business.MeubTypeMeuble = eTypeMeuble.MeubleTourisme;
                    RaisePropertyChanged(() => AfficherDetailCHR);
                    RaisePropertyChangedWithTrace(() => IsTypeMeubleTourismeChecked);
                }
            }
        }
        public bool IsTypeChambreHoteChecked
        {
            get { return Business.MeubTypeMeuble == eTypeMeuble.ChambreHote; }
            set
            {
                if (value)
                {
                    Business.MeubTypeMeuble = eTypeMeuble.ChambreHote;
                    RaisePropertyChanged(() => AfficherDetailCHR);
                    RaisePropertyChangedWithTrace(() => IsTypeChambreHoteChecked);
                }
            }
        }
        public bool isAutreChecked
        {
            get { return Business.MeubTypeMeuble == eTypeMeuble.Autre; }
            set
            {
                if (value)
                {
                    Business.MeubTypeMeuble = eTypeMeuble.Autre;
                    RaisePropertyChanged(() => AfficherDetailCHR);
                    RaisePropertyChangedWithTrace(() => isAutreChecked);
                }
            }
        }
        public bool AfficherContenuDemarcheVelo
        {
            get
            {
                return ApplicationViewModel.Instance.AccesGrilleVelo;
            }
        }
        public bool AfficherDetailDemarcheVelo
        {
            get { return EstDemarcheVeloOui && AfficherContenuDemarcheVelo; }
        }

        /// <summary>
        /// Only a true value is written. Unticking "yes" alone never sets the flag back to false.
        /// </summary>
        public bool EstDemarcheVeloOui { get { return Business.MeubEstDemarcheVelo; } set { if (value) Business.MeubEstDemarcheVelo = true; RaisePropertyChanged(() => AfficherDetailDemarcheVelo); if (!Business.MeubEstDemarcheVelo == true) RaisePropertyChangedWithTrace(() => EstDemarcheVeloOui); } }
        public bool EstDemarcheVeloNon { get { return Business.MeubEstDemarcheVelo == false; } set { if (value) Business.MeubEstDemarcheVelo = false; RaisePropertyChanged(() => AfficherDetailDemarcheVelo); if (Business.MeubEstDemarcheVelo == true) RaisePropertyChangedWithTrace(() => EstDemarcheVeloNon); } }

        public string Latitude
        {
            get
            {
                return Business.MeubLatitude;
            }
            set
            {
                Business.MeubLatitude = value;
                RaisePropertyChangedWithTrace(() => Latitude);
            }
        }
        public string Longitude
        {
            get
            {
                return Business.MeubLongitude;
            }
            set
            {
                Business.MeubLongitude = value;
                RaisePropertyChangedWithTrace(() => Longitude);
            }
        }
        public string NomItineraireProximite
        {
            get
            {
                return Business.MeubNomItineraireProximite;
            }
            set
            {
                Business.MeubNomItineraireProximite = value;
                RaisePropertyChangedWithTrace(() => NomItineraireProximite);
            }
        }
        public string DetailItineraireProximite
        {
            get
            {
                return Business.MeubDetailItineraireProximite;
            }
            set
            {
                Business.MeubDetailItineraireProximite = value;
                RaisePropertyChangedWithTrace(() => DetailItineraireProximite);
            }
        }

        public string Siret
        {
            get
            {
                return Business.MeubSiret;
            }
            set
            {
                Business.MeubSiret = value;
                RaisePropertyChangedWithTrace(() => Siret);
            }
        }
        public string Remarques
        {
            get
            {
                return Business.MeubRemarques;
            }
            set
            {
                Business.MeubRemarques = value;
                RaisePropertyChangedWithTrace(() => Remarques);
            }
        }
        #endregion

        #region Commandes

        public IMvxCommand VoirFicheProprietaire { get { return new MvxCommand(async () => { await OnVoirFicheProprietaire(); }); } }
        private async Task OnVoirFicheProprietaire()
        {
            Contact proprietaire = await ContactManager.GetContact(ProprietaireSelectionne.ContID);
            await ApplicationViewModel.Instance.Navigate<LesProprietairesDetailViewModel, Contact>(proprietaire);
        }

        public IMvxCommand VoirFicheMandataire { get { return new MvxCommand(async () => { await OnVoirFicheMandataire(); }); } }
        private async Task OnVoirFicheMandataire()
        {
            var mandataire = await ContactManager.GetContact(MandataireSelectionne.ContID);
            await ApplicationViewModel.Instance.Navigate<LesProprietairesDetailViewModel, Contact>(mandataire);
        }

        public IMvxCommand CopierAdresseProprietaire { get { return new MvxCommand(() => { OnCopierAdresseProprietaire(); }); } }
        private void OnCopierAdresseProprietaire()
        {
            // Copies the owner's two address lines into lines 2 and 3 of the rental, and the
            // owner's commune when it has one.
            if (isProprietaireSet == true)
            {
                Adresse2 = Business.Proprietaire.ContAdresse1;
                Adresse3 = Business.Proprietaire.ContAdresse2;
                ListeCommuneFiltrees = new List<ComboBoxHelper.ElementListeCommune>();
                if (!string.IsNullOrEmpty(Business.Proprietaire.CommuneID))
                {
                    CommuneSelectionnee = ComboBoxHelper.GetCommunes().FirstOrDefault(x => x.CommuneID == Business.Proprietaire.CommuneID && x.CodePostalID == Business.Proprietaire.ContCodePostal);
                    ListeCommuneFiltrees.Add(CommuneSelectionnee);
                }
            }
        }

        public async Task SaveMeuble()
        {
            ApplicationViewModel.Instance.BusyContent = "Enregistrement en cours...";
            // The contacts are captured before the save so they can be put back on whatever
            // instance Enregistrer returns, because that instance replaces Business.
            var proprietaire = Business.Proprietaire;
            var mandataire = Business.Mandataire;
            Business = await MeubleManager.Enregistrer(Business);
            Business.Proprietaire = proprietaire;
            Business.Mandataire = mandataire;
            ApplicationViewModel.Instance.BusyContent = null;
            IsMajEnCours = false;
            Jalvoto.Glam.Mobile.Core.Extension.UserDialogsExtensions.Toast("Enregistrement effectué", Jalvoto.Glam.Mobile.Core.Extension.UserDialogsExtensions.eToastType.Ok);
        }

        public IMvxCommand EnregistrerCommand { get { return new MvxCommand(async () => await Enregistrer()); } }
        private async Task<bool> Enregistrer(bool reconstruireOnglet = true)
        {
            // All three rules must hold. With no requester nature ticked, IsRequiredDemandeurSet
            // is false, so saving is refused even though the other two read true.
            if (!IsRequiredProprietaireSet || !IsRequiredMandataireSet || !IsRequiredDemandeurSet)
            {
                UserDialogsExtensions.Toast("Tous les champs obligatoires ne sont pas renseignés");
                return false;
            }
            UserDialogsExtensions.ShowLoading("Enregistrement");
            try
            {
                await SaveMeuble();
                if (reconstruireOnglet)
                    ConstruireOnglet();
                return true;
            }
            finally
            {
                await UserDialogsExtensions.EndingLoading();
            }
        }

        public IMvxCommand AjouterVisiteCommand { get { return new MvxCommand(async () => await AjouterVisite()); } }
        private async Task AjouterVisite()
        {
            // The rental is saved first, without rebuilding the tabs. The grid menu only appears
            // if the required-field checks pass and the save has run.
            if (await Enregistrer(false))
            {
                var config = new Dictionary<string, eGrilleVisite>();
                // The 2022 grid is always offered. CHR is offered only for the hotel type with CHR
                // access, and the cycling grids only when the cycling step is "yes" with access.
                // Classement2011 is never offered here, although GenererVisite still handles it.
                var listGrilles = new List<eGrilleVisite>() { eGrilleVisite.Classement2022 };
                if (AfficherDetailCHR)
                    listGrilles.Add(eGrilleVisite.GrilleCHR);
                if (AfficherDetailDemarcheVelo)
                    listGrilles.AddRange(new List<eGrilleVisite>() { eGrilleVisite.GrilleAccueilVeloHebergements, eGrilleVisite.GrilleAccueilVeloLoueurs, eGrilleVisite.GrilleAccueilVeloOfficeDeTourisme, eGrilleVisite.GrilleAccueilVeloReparateurs, eGrilleVisite.GrilleAccueilVeloRestaurants, eGrilleVisite.GrilleAccueilVeloSitesTouristiques, eGrilleVisite.GrilleAccueilVeloActivitesDeLoisirs });
                // Walking the enum values, rather than listGrilles, makes the action sheet follow
                // the enum's declaration order, whatever order the grids were added in.
                Enum.GetValues(typeof(eGrilleVisite)).Cast<eGrilleVisite>().Where(x => listGrilles.Contains(x)).ToList().ForEach((e) =>
                {
                    config.Add(e.ToDisplayNameString(), e);
                });
                var choix = await UserDialogsExtensions.ActionSheetAsync("Choisissez le type de visite", "Annuler", config.Keys.ToArray());
                if (choix != null && config.ContainsKey(choix))
                    await GenererVisite(config[choix]);
            }
        }

        private async Task<VisiteMoteur> GenererVisiteMoteur(eGrilleVisite grilleVisite)
        {
            // Falls back to the provisional id when the rental has no server id yet. MeubleID may
            // then be empty while MeubleIDProvisoire carries the id that is actually used.
            var MeubleId = Business.MeubleID != Guid.Empty ? Business.MeubleID : Business.MeubleIDProvisoire;
            // A new visit starts as version 1, in entry, with an active file and a fresh
            // provisional id. It is flagged as extracted when created in local mode.
            var vm = new VisiteMoteur()
            {
                VisiVersion = 1,
                VisiGrille = grilleVisite,
                VisiStatut = eStatutVisite.EnCours,
                VisiStatutDossier = eStatutDossier.EnCours,
                MeubleID = Business.MeubleID,
                Meuble = Business,
                OrganismeID = ApplicationViewModel.Instance.Session.OrganismeID,
                UtilisateurID = ApplicationViewModel.Instance.Session.User.UtilisateurID,
                VisiDateCreation = DateTime.Now,
                VisiDateMAJ = DateTime.Now,
                VisiteIDProvisoire = GuidExtensions.NewGuid(),
                MeubleIDProvisoire = MeubleId,
                Donnees = new VisiteDonnees()
                {
                    Criteres = new ListeVisiteDonneesCritere()
                    {
                        Critere = new List<VisiteDonneesCritere>()
                    },
                    Pieces = new ListeVisiteDonneesPiece()
                    {
                        Pieces = new List<VisiteDonneesPiece>()
                    },
                    Questions = new ListeVisiteDonneesQuestion()
                    {
                        Question = new List<VisiteDonneesQuestion>()
                    },
                },
                VisiExtraction = ApplicationViewModel.Instance.IsLocal
            };
            ((Visite)vm).Meuble = await MeubleManager.GetMeuble(MeubleId);
            return vm;
        }
        private async Task GenererVisite2022()
        {
            var vm = await GenererVisiteMoteur(eGrilleVisite.Classement2022);
            var listTechniciens = ComboBoxHelper.GetTechniciens(ApplicationViewModel.Instance.Session.User.OrganismeID.Value);
            var rv = new ResultatVisite2022ViewModel(vm) { SuiviAdmin_ListeTechniciens = listTechniciens };
            await ApplicationViewModel.Instance.Navigate<ResultatVisite2022ViewModel>(rv);
        }
        private async Task GenererVisite2011()
        {
            var vm = await GenererVisiteMoteur(eGrilleVisite.Classement2011);
            var listTechniciens = ComboBoxHelper.GetTechniciens(ApplicationViewModel.Instance.Session.User.OrganismeID.Value);
            var rv = new ResultatVisiteViewModel(vm) { SuiviAdmin_ListeTechniciens = listTechniciens };
            await ApplicationViewModel.Instance.Navigate<ResultatVisiteViewModel>(rv);
        }
        private async Task GenererVisiteCHR()
        {
            var vm = await GenererVisiteMoteur(eGrilleVisite.GrilleCHR);
            var listTechniciens = ComboBoxHelper.GetTechniciens(ApplicationViewModel.Instance.Session.User.OrganismeID.Value);
            var rv = new ResultatVisiteCHRViewModel(vm) { SuiviAdmin_ListeTechniciens = listTechniciens };
            await ApplicationViewModel.Instance.Navigate<ResultatVisiteCHRViewModel>(rv);
        }
        private async Task GenererVisiteVelo(eGrilleVisite grilleVisite)
        {
            var vm = await GenererVisiteMoteur(grilleVisite);
            var listTechniciens = ComboBoxHelper.GetTechniciens(ApplicationViewModel.Instance.Session.User.OrganismeID.Value);
            var rv = new ResultatVeloViewModel(vm) { SuiviAdmin_ListeTechniciens = listTechniciens };
            await ApplicationViewModel.Instance.Navigate<ResultatVeloViewModel>(rv);
        }
        private async Task GenererVisite(eGrilleVisite grilleVisite)
        {
            switch (grilleVisite)
            {
                case eGrilleVisite.Classement2011:
                    await GenererVisite2011(); break;
                case eGrilleVisite.Classement2022:
                    await GenererVisite2022(); break;
                case eGrilleVisite.GrilleCHR:
                    await GenererVisiteCHR(); break;
                case eGrilleVisite.GrilleAccueilVeloHebergements:
                case eGrilleVisite.GrilleAccueilVeloLoueurs:
                case eGrilleVisite.GrilleAccueilVeloOfficeDeTourisme:
                case eGrilleVisite.GrilleAccueilVeloReparateurs:
                case eGrilleVisite.GrilleAccueilVeloRestaurants:
                case eGrilleVisite.GrilleAccueilVeloSitesTouristiques:
                case eGrilleVisite.GrilleAccueilVeloActivitesDeLoisirs:
                    await GenererVisiteVelo(grilleVisite);
                    break;
            }
        }

        /// <summary>
        /// True as soon as any grouped visit is a final version, whatever its grid. It is re-raised
        /// whenever ListeVisites is replaced.
        /// </summary>
        public bool ReclassementVisible { get { return ListeVisites.Any() && ListeVisites.SelectMany(v => v.ListeVisites).Any(v => v.VersionFinale == true); } }
        public IMvxCommand ReclasserVisiteCommand { get { return new MvxCommand(ReclasserVisite); } }
        private async void ReclasserVisite()
        {
            ApplicationViewModel.Instance.BusyContent = $"Reclassement en cours...";
            // Picks the most recent final-version visit on the 2011, CHR or 2022 grid and
            // reclassifies it onto the 2022 grid. Final versions on other grids make the button
            // visible but are never picked here.
            var visite = ListeVisites.SelectMany(v => v.ListeVisites).Where(v => v.VersionFinale == true && (v.Grille == eGrilleVisite.Classement2011 || v.Grille == eGrilleVisite.GrilleCHR || v.Grille == eGrilleVisite.Classement2022)).OrderByDescending(v => v.VisiDate).FirstOrDefault();
            if (visite == null)
            {
                // The busy message must be cleared on this early exit too, or it stays on screen.
                Jalvoto.Glam.Mobile.Core.Extension.UserDialogsExtensions.Toast("Aucune visite à reclasser", Jalvoto.Glam.Mobile.Core.Extension.UserDialogsExtensions.eToastType.Error);
                ApplicationViewModel.Instance.BusyContent = null;
                return;
            }
            await VisiteManager.Reclasser(visite.Id, eGrilleVisite.Classement2022);
            await InitVisite();
            ApplicationViewModel.Instance.BusyContent = null;
        }

        public bool DupliquerVisible { get { return ListeVisitesDuplicables.Any(); } }
        public IMvxCommand DupliquerVisiteCommand { get { return new MvxCommand(DupliquerVisite); } }
        private void DupliquerVisite()
        {
            // Opens the popup listing duplicable visits; InitVisite closes it again.
            IsPopupOuverte = true;
        }
        /// <summary>
        /// The rental number can only be entered while it is still empty.
        /// </summary>
        public bool EstNumeroMeubleModifiable
        {
            get { return EstModifiable && string.IsNullOrEmpty(NumeroMeuble); }
        }
        public bool EstModifiable
        {
            get
            {
                // Editable when the app mode matches the record's state, and only for an editor. A
                // local app needs an extracted record (true ^ false = true); an online app needs a
                // non-extracted one (false ^ true = true). A local app on a non-extracted record,
                // or an online app on an extracted one, gets false.
                return (ApplicationViewModel.Instance.IsLocal ^ !EstOffline) && ApplicationViewModel.Instance.EstRedacteur;
            }
        }

        public bool EstOffline
        {
            get
            {
                // Any ExisteOffline value other than false counts as offline. Only when it is
                // false does the extraction flag decide, with null read as not extracted.
                if (Business.ExisteOffline == false)
                    return Business.MeubExtraction.GetValueOrDefault();
                return true;
            }
        }

        public bool AnnulerExtractionActif
        {
            get
            {
                // Cancelling an extraction is offered only online, to this profile, and only for a
                // record that is offline.
                return ApplicationViewModel.Instance.Session.User?.Profil == eProfilUtilisateur.Administrateur && EstOffline && !ApplicationViewModel.Instance.IsLocal;
            }
        }
        public string InfosExtraction
        {
            get
            {
                // Text appears only when the rental is extracted, has an extraction date, and the
                // extracting user is in the cache.
                if (Business.MeubExtraction.GetValueOrDefault())
                {
                    if (Business.MeubExtractionDate != null)
                    {
                        var util = Jalvoto.Glam.Mobile.Core.Services.Manager.CacheManager.GetListUtilisateur().FirstOrDefault(x => x.ID == Business.MeubExtractionUtilisateurID);
                        if (util != null)
                            return "Extrait le " + Business.MeubExtractionDate.Value.ToString("dd/MM/yyy") + " par " + util.NomPrenom;
                    }
                }
                return "";
            }
        }
        /// <summary>
        /// The command parameter is passed to CancelExtract as entiteSeule.
        /// </summary>
        public IMvxCommand AnnulerExtraction { get { return new MvxCommand<bool>((entiteSeule) => onAnnulerExtraction(entiteSeule)); } }
        private async void onAnnulerExtraction(bool entiteSeule)
        {
            var result = await UserDialogsExtensions.ConfirmAsync("Confirmez-vous l'annulation de la récupération en mode mobile de cet établissement?");
            if (result)
            {
                await MeubleManager.CancelExtract(Business, entiteSeule);
            }
            Business.ExisteOffline = false;
            Business.MeubExtraction = false;
            RaisePropertyChangedWithTrace(() => EstModifiable);
            RaisePropertyChangedWithTrace(() => EstOffline);
            RaisePropertyChangedWithTrace(() => AnnulerExtractionActif);
        }

        public override async Task<bool> SaveBusiness()
        {
            return await Enregistrer() && await base.SaveBusiness();
        }

        public string DerniereMaj
        {
            get
            {
                // Text appears only when both the updating user and the update date are present.
                if (!string.IsNullOrEmpty(Business.MeubMAJUtilisateur))
                    if (!string.IsNullOrEmpty(Business.MeubDateMAJ.ToString()))
                        return "Dernière mise à jour le " + Business.MeubDateMAJ.Value.ToString("dd/MM/yyy") + " par " + Business.MeubMAJUtilisateur;
                return "";
            }
        }
        #endregion

        #region Grille CHR
        public bool AfficherContenuCHR
        {
            get
            {
                return ApplicationViewModel.Instance.AccesGrilleCHR;
            }
        }
        public bool AfficherDetailCHR
        {
            get { return IsTypeChambreHoteChecked && AfficherContenuCHR; }
        }
        public List<ComboBoxHelper.ElementListeTechnicien> LesTechniciens
        {
            get { return ComboBoxHelper.GetTechniciens(ApplicationViewModel.Instance.Session.User.OrganismeID.Value); }
        }

        public List<ComboBoxHelper.ElementListEtage> LesEtages
        {
            get { return ComboBoxHelper.LesEtages; }
        }
        public ComboBoxHelper.ElementListEtage EtageSelectionne
        {
            get { return _ElementListEtage; }
            set
            {
                if (_ElementListEtage != value)
                {
                    // The chosen floor is written straight to the rental.
                    Business.MeubEtage = value.Value;
                    _ElementListEtage = value;
                }
            }
        }
        private ComboBoxHelper.ElementListEtage _ElementListEtage;
        private List<CInfoContact> _LesCentralesReservations;
        public List<CInfoContact> LesCentralesReservations
        {
            get
            {
                // The booking centres are read from the cache once per view model.
                if (_LesCentralesReservations == null)
                    _LesCentralesReservations = Jalvoto.Glam.Mobile.Core.Services.Manager.CacheManager.Cache.LesCentralesReservations.ToList();
                return _LesCentralesReservations;
            }
        }
        public CInfoContact CentraleReservationSelectionne
        {
            get { return _CentraleReservationSelectionne; }
            set
            {
                if (_CentraleReservationSelectionne != value)
                {
                    _CentraleReservationSelectionne = value;
                    if (value != null)
                    {
                        // A null selection leaves the rental's booking centre unchanged.
                        if (Business.CentraleResaID != value.ID)
                        {
                            Business.CentraleResaID = value.ID;
                        }
                    }
                    SetProperty(ref _CentraleReservationSelectionne, value);
                    RaisePropertyChanged(() => CentraleReservationSelectionne);
                }
            }
        }
        private CInfoContact _CentraleReservationSelectionne;
        public ComboBoxHelper.ElementListeTechnicien TechnicienSelectionne
        {
            get { return _TechnicienSelectionne; }
            set
            {
                if (_TechnicienSelectionne != value)
                {
                    _TechnicienSelectionne = value;
                    if (value != null)
                    {
                        // A null selection leaves the rental's technician unchanged.
                        if (Business.UtilisateurId != value.TechnicienId)
                        {
                            Business.UtilisateurId = value.TechnicienId;
                        }
                    }
                    SetProperty(ref _TechnicienSelectionne, value);
                    RaisePropertyChanged(() => TechnicienSelectionne);
                }
            }
        }
        private ComboBoxHelper.ElementListeTechnicien _TechnicienSelectionne;

        private string _StringRechercheTechnicien;
        public string StringRechercheTechnicien
        {
            get
            {
                return _StringRechercheTechnicien;
            }
            set
            {
                if (_StringRechercheTechnicien != value)
                {
                    _StringRechercheTechnicien = value;
                    SetProperty(ref _StringRechercheTechnicien, value);
                }
            }
        }
        private string _StringRechercheCentraleReservation;
        public string StringRechercheCentraleReservation
        {
            get
            {
                return _StringRechercheCentraleReservation;
            }
            set
            {
                if (_StringRechercheCentraleReservation != value)
                {
                    _StringRechercheCentraleReservation = value;
                    SetProperty(ref _StringRechercheCentraleReservation, value);
                }
            }
        }
        public string DateDerniereVisite
        {
            get
            {
                if (Business.MeubDateDerniereVisite != null)
                {
                    return Business.MeubDateDerniereVisite.Value.ToString("dd/MM/yyyy");
                }
                return "";
            }
            set
            {
                var culture = new CultureInfo("fr-FR");
                // Parsed with the fr-FR culture, so day comes before month. Text that does not
                // parse leaves the date unchanged.
                if (DateTime.TryParse(value, culture, DateTimeStyles.None, out DateTime dateDeVisite))
                {
                    Business.MeubDateDerniereVisite = dateDeVisite;
                }
            }
        }
        #endregion

        #region Classements

        /// <summary>
        /// Removes the entry from both the displayed list and the rental's own collection.
        /// </summary>
        public void Remove(ClassementElementListe ClasssementEL)
        {
            ListeClassements.Remove(ClasssementEL);
            Business.Classement.Remove(ClasssementEL.Classement);
            RaisePropertyChanged(() => ListeClassements);
        }

        private ObservableCollection<ClassementElementListe> _ListeClassements;

        private void ConstruireListeClassement()
        {
            if (Business.Classement != null)
            {
                ObservableCollection<ClassementElementListe> tmpListe = new ObservableCollection<ClassementElementListe>();
                foreach (var classement in Business.Classement)
                {
                    tmpListe.Add(new ClassementElementListe
                        (this, classement));
                }
                ListeClassements = tmpListe;
            }
        }
        public ObservableCollection<ClassementElementListe> ListeClassements
        {
            get { return _ListeClassements; }
            set
            {
                SetProperty(ref _ListeClassements, value);
                RaisePropertyChanged(() => ListeClassements);
            }
        }

        public int? NombrePersonne
        {
            get
            {
                return Business.MeubNbPersonnes;
            }
            set
            {
                Business.MeubNbPersonnes = value;
            }
        }

        public IMvxCommand AjouterClassement
        {
            get
            {
                return new MvxCommand(() => onAjouterClassement());
            }
        }

        private void onAjouterClassement()
        {
            // A new rating is tied to the provisional rental id with ClassType 5. IsMajEnCours
            // marks an unsaved change.
            var tmpclassement = new Classement()
            {
                MeubleIDProvisoire = Business.MeubleIDProvisoire,
                ClassType = 5
            };
            Business.Classement.Add(tmpclassement);
            IsMajEnCours = true;
            ListeClassements.Add(new ClassementElementListe(this, tmpclassement));
            RaisePropertyChangedWithTrace(() => ListeClassements);
        }

        #endregion
    }
}
