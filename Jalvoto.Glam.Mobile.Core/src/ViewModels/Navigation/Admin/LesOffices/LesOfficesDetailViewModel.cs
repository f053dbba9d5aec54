/*
 * Edits a single Contact, held in Business, through bindable properties that mostly read and write
 * its fields directly. Initialize fills defaults when the contact is new, loads the picker lists,
 * builds the single tab, seeds the commune picker, and starts loading the organisation list from
 * the API. Each "Selectionne" getter looks up the list entry whose ID matches the one stored in
 * Business, and its setter writes the chosen entry's ID back; for this reason, setting a list also
 * raises change on its selection. The save command shows a loading dialog and runs SaveOffice,
 * which creates or updates the contact through the API and refreshes the cached LesOTs entry for
 * it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Jalvoto.Glam.Mobile.Core.Attributes;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using static Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesUtilisateurs.LesUtilisateursDetailViewModel;
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Mobile.Core.Helpers;
using MvvmCross.Commands;
using Jalvoto.Glam.Mobile.Core.Extension;
using Jalvoto.Glam.Mobile.Core.Services.Implementations;
using Jalvoto.Glam.Mobile.Core.Services.Manager;
using static Jalvoto.Glam.Mobile.Core.Helpers.ComboBoxHelper;
using ElementListeTitre = Jalvoto.Glam.Mobile.Core.Helpers.ComboBoxHelper.ElementListeTitre;
using Jalvoto.Glam.Models.DTO;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesOffices
{
    [Navigation("Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesOffices.LesOfficesDetailView")]
    public class LesOfficesDetailViewModel : BaseViewModel<Contact>
    {
        #region attributs

        /// <summary>
        /// The selection backing fields only let the setters detect a change; the getters never
        /// return them and instead derive the selection from the IDs stored in Business.
        /// </summary>
        private List<ElementListeOrganisme> _ListeOrganisme;
        private ElementListeOrganisme _OrganismeSelectionne;
        private ElementListeTitre _TitresSelectionne;
        private List<ElementListeTitre> _ListeTitres;
        private List<ElementListeTechnicien> _ListeTechniciens;
        private ElementListeTechnicien _TechnicienSelectionne;
        private List<ElementListeGrilleTarifaire> _ListeGrilleTarifaires;
        private ElementListeGrilleTarifaire _GrilleTarifairesSelectionne;
        private ElementListeCommune _CommuneSelectionnee;
        private string _StringRechercheCommune;
        private List<ElementListeCommune> _ListeCommuneFiltrees;
        private ElementListePays _PaysSelectionne;
        private List<ElementListePays> _ListePays;
        private bool _IsInformationsSelected;

        #endregion

        #region initialisations

        public LesOfficesDetailViewModel()
        {
        }

        /// <summary>
        /// The new-contact defaults are written into Business before the lists load, so the list
        /// setters then raise selections that already find the default organisation. IsMajEnCours
        /// is cleared after InitCommune, which writes into Business through CommuneSelectionnee.
        /// LoadOrganismes is not awaited, so its list can arrive after Initialize returns.
        /// </summary>
        public override async Task Initialize()
        {
            await base.Initialize();

            // An empty ContactID marks a contact not yet saved; SaveOffice uses the same test to
            // choose between create and update.
            if (Business.ContactID == Guid.Empty)
            {
                Business.ContType = eTypeContact.OfficeDeTourisme;
                Business.OrganismeID = ApplicationViewModel.Instance.CurrentOrganismeID;
                Business.ContActif = true;
            }
            LoadTitres();
            LoadGrilleTarifaires();
            LoadPays();
            LoadTechniciens();
            ConstruireOnglet();
            InitCommune();
            IsMajEnCours = false;
            LoadOrganismes();
        }
        /// <summary>
        /// Supervisors get every organisation the API returns. Any other session gets a one-entry
        /// list holding only its own organisation. The final list is assigned in one step, so the
        /// setter raises a single change that also refreshes OrganismeSelectionne.
        /// </summary>
        public async void LoadOrganismes()
        {
            List<ElementListeOrganisme> listeFinale = new List<ElementListeOrganisme>();

            var listeOrganisme = await new ApiServiceImpl<Organisme>().ApiGetList();

            if (ApplicationViewModel.Instance.Session.IsSuperviseur)
            {
                listeOrganisme.ForEach(x =>
                {
                    listeFinale.Add(new ElementListeOrganisme()
                    {
                        Libelle = x.OrgaNom,
                        OrganismeId = x.OrganismeID
                    });
                });
            }
            else
            {
                // A session without an organisation gives Guid.Empty here; when no organisation
                // matches, the entry has no label.
                var organId = ApplicationViewModel.Instance.Session.OrganismeID.GetValueOrDefault();
                listeFinale.Add(new ElementListeOrganisme()
                {
                    Libelle = listeOrganisme.Where(x => x.OrganismeID == organId).FirstOrDefault()?.OrgaNom,
                    OrganismeId = organId
                });
            }
            ListeOrganisme = listeFinale;
        }

        /// <summary>
        /// The setter also raises OrganismeSelectionne because that getter searches this list;
        /// until LoadOrganismes finishes, the list is null and the selection reads as null.
        /// </summary>
        public List<ElementListeOrganisme> ListeOrganisme
        {
            get { return _ListeOrganisme; }
            set
            {
                if (_ListeOrganisme != value)
                {
                    SetProperty(ref _ListeOrganisme, value);
                    RaisePropertyChanged(() => OrganismeSelectionne);

                }
            }
        }

        /// <summary>
        /// The getter returns the entry whose OrganismeId equals Business.OrganismeID. For example,
        /// with Business.OrganismeID set to X and no entry for X in the list, the result is null.
        /// The setter reads value.OrganismeId without a null check, so it expects a non-null entry.
        /// It raises OrganismeNull because that property depends on this selection.
        /// </summary>
        public ElementListeOrganisme OrganismeSelectionne
        {
            get => ListeOrganisme?.FirstOrDefault(x => Business.OrganismeID == x.OrganismeId);
            set
            {
                if (_OrganismeSelectionne != value)
                {
                    Business.OrganismeID = value.OrganismeId;
                    SetProperty(ref _OrganismeSelectionne, value);
                    RaisePropertyChanged(() => OrganismeNull);
                }
            }
        }

        /// <summary>
        /// True while no list entry matches Business.OrganismeID, including the period before
        /// ListeOrganisme has loaded.
        /// </summary>
        public bool OrganismeNull
        {
            get { return OrganismeSelectionne == null; }
        }

        /// <summary>
        /// Selects the Informations tab first, then passes the one-entry tab list to InitOnglets
        /// from the base class.
        /// </summary>
        private void ConstruireOnglet()
        {
            IsInformationsSelected = true;
            List<string> Onglets = new List<string>()
            {
                "Informations",
            };
            InitOnglets(Onglets);
        }

        /// <summary>
        /// The filtered list starts empty, so no commune is offered until the user searches. When
        /// the contact already stores both a commune ID and a postal code, the commune matching
        /// both is selected and put alone in the list, so the picker can show it without a search.
        /// Assigning CommuneSelectionnee also writes that commune's ID, name and postal code back
        /// into Business.
        /// </summary>
        private void InitCommune()
        {
            ListeCommuneFiltrees = new List<ElementListeCommune>();

            if (!string.IsNullOrEmpty(Business.CommuneID) && !string.IsNullOrEmpty(Business.ContCodePostal))
            {
                CommuneSelectionnee = ComboBoxHelper.GetCommunes().FirstOrDefault(x => x.CommuneID == Business.CommuneID && x.CodePostalID == Business.ContCodePostal);
                ListeCommuneFiltrees.Add(CommuneSelectionnee);
            }
        }

        public void LoadGrilleTarifaires()
        {
            ListeGrilleTarifaires = ComboBoxHelper.GetGrillesTarifaire();
        }

        /// <summary>
        /// Reads Session.User.OrganismeID.Value, which throws if the user has no organisation, so
        /// this requires a session user with one.
        /// </summary>
        public void LoadTechniciens()
        {
            ListeTechniciens = ComboBoxHelper.GetTechniciens(ApplicationViewModel.Instance.Session.User.OrganismeID.Value);
        }

        public void LoadTitres()
        {
            ListeTitres = ComboBoxHelper.GetTitres();
        }
        public void LoadPays()
        {
            ListePays = ComboBoxHelper.GetPays();
        }

        // logique
        public async Task SaveOffice()
        {
            try
            {
                ApplicationViewModel.Instance.BusyContent = "Enregistrement en cours ...";
                Business.ContDateMAJ = DateTime.Now;
                Business.ContMAJUtilisateur = "utilisateur";

                if (Business.ContactID == Guid.Empty)
                {
                    Business.ContDateCreation = DateTime.Now;
                    Business = await new ApiServiceImpl<Contact>().ApiCreate(Business);
                }
                else
                {
                    await new ApiContactService().Enregistrer(Business);

                    // on fait sauter le cahce permettant d'obtenir la liste des ot utilisé dans l'autocomplete dans le LesOTDetailViewModel
                    CacheManager.Cache.LesOTs.Remove(CacheManager.Cache.LesOTs.FirstOrDefault(x => x.ID == Business.ContactID));
                }

                CacheManager.Cache.LesOTs.Add(new CInfoContact() { ID = Business.ContactID, RaisonSociale = Business.ContRaisonSociale });
                IsMajEnCours = false;
                ApplicationViewModel.Instance.BusyContent = null;
                UserDialogsExtensions.Toast("Enregistrement effectué", UserDialogsExtensions.eToastType.Ok);
            }
            catch
            {
                throw;
            }
        }

        #endregion 

        #region proprietes visuelles

        /// <summary>
        /// Always true; no state of this screen makes the form read-only.
        /// </summary>
        public bool EstModifiable
        {
            get { return true; }
        }
        /// <summary>
        /// Uses the same lookup as OrganismeSelectionne: it finds the title whose TitreId equals
        /// Business.TitreID. The setter dereferences value, so clearing the selection with null is
        /// not supported here.
        /// </summary>
        public ElementListeTitre TitresSelectionne
        {
            get => ListeTitres?.Where(x => Business.TitreID == x.TitreId).FirstOrDefault();
            set
            {
                if (_TitresSelectionne != value)
                {
                    Business.TitreID = value.TitreId;
                    SetProperty(ref _TitresSelectionne, value);
                }
            }
        }

        public List<ElementListeTitre> ListeTitres
        {
            get { return _ListeTitres; }
            set
            {
                if (_ListeTitres != value)
                {
                    SetProperty(ref _ListeTitres, value);
                    RaisePropertyChanged(() => TitresSelectionne);
                }
            }
        }

        public List<ElementListeTechnicien> ListeTechniciens
        {
            get { return _ListeTechniciens; }
            set
            {
                if (_ListeTechniciens != value)
                {
                    SetProperty(ref _ListeTechniciens, value);
                }
            }
        }

        /// <summary>
        /// Matches on Business.UtilisateurID. Unlike the title setter, this setter accepts null and
        /// then clears UtilisateurID. Along with the change raised by SetProperty, it raises one
        /// more change through RaisePropertyChangedWithTrace.
        /// </summary>
        public ElementListeTechnicien TechnicienSelectionne
        {
            get => ListeTechniciens?.FirstOrDefault(x => x.TechnicienId == Business.UtilisateurID);

            set
            {
                if (_TechnicienSelectionne != value)

                {
                    Business.UtilisateurID = value?.TechnicienId;
                    SetProperty(ref _TechnicienSelectionne, value);
                    this.RaisePropertyChangedWithTrace(() => TechnicienSelectionne);
                }
            }
        }

        /// <summary>
        /// Exposes the selected technician's ID as a string for the Filter attribute; it is null
        /// when no technician is selected.
        /// </summary>
        [Filter("Technicien", OperateurFilter.Equals, true)]
        public string ValueTechnicienSelectionnee => TechnicienSelectionne?.TechnicienId.ToString();

        public List<ElementListeGrilleTarifaire> ListeGrilleTarifaires
        {
            get { return _ListeGrilleTarifaires; }
            set
            {
                if (_ListeGrilleTarifaires != value)
                {
                    SetProperty(ref _ListeGrilleTarifaires, value);
                    this.RaisePropertyChangedWithTrace(() => GrilleTarifairesSelectionne);
                }
            }
        }
        /// <summary>
        /// The setter accepts null, which clears Business.GrilleTarifaireID; the getter then finds
        /// no entry and returns null.
        /// </summary>
        public ElementListeGrilleTarifaire GrilleTarifairesSelectionne
        {
            get => ListeGrilleTarifaires?.Where(x => Business.GrilleTarifaireID == x.GrilleTarifaireId).FirstOrDefault();
            set
            {
                if (_GrilleTarifairesSelectionne != value)
                {
                    Business.GrilleTarifaireID = value?.GrilleTarifaireId;
                    SetProperty(ref _GrilleTarifairesSelectionne, value);
                }
            }
        }     
        
        /// <summary>
        /// Unlike the other selections, this one is returned from its backing field, because the
        /// commune list is replaced on each search and the chosen entry might not be in the current
        /// list. A null value keeps the commune fields already stored in Business. CodeInsee is
        /// raised because it reads Business.CommuneID, which this setter updates.
        /// </summary>
        public ElementListeCommune CommuneSelectionnee
        {
            get => _CommuneSelectionnee; 
            set
            {
                if(_CommuneSelectionnee != value)
                {
                    _CommuneSelectionnee = value;
                    if(value != null)
                    {
                        Business.CommuneID = value.CommuneID;
                        Business.ContCommNom = value.LibelleCommune;
                        Business.ContCodePostal = value.CodePostalID;
                    }   
                    SetProperty(ref _CommuneSelectionnee, value);
                    this.RaisePropertyChangedWithTrace(() => CommuneSelectionnee);
                    this.RaisePropertyChangedWithTrace(() => CodeInsee);

                }
            }
        }

        /// <summary>
        /// Reflects Business.CommuneID, so it changes only when a commune is selected.
        /// </summary>
        public string CodeInsee => Business.CommuneID;


        /// <summary>
        /// A search runs only when the text is exactly four characters long. For example, typing
        /// "pari" filters all communes whose Libelle contains that text, ignoring case. At three or
        /// five characters, the previous filtered list stays as it was.
        /// </summary>
        public string StringRechercheCommune
        {
            get => _StringRechercheCommune;
            set
            {
                if (_StringRechercheCommune != value)
                {
                    _StringRechercheCommune = value;
                    SetProperty(ref _StringRechercheCommune, value);
                    //lancer la recherche
                    if (value.Length == 4)
                    {
                        ListeCommuneFiltrees = ComboBoxHelper.GetCommunes().Where(x => x.Libelle.ToLower().Contains(value.ToLower())).ToList();
                        this.RaisePropertyChangedWithTrace(() => ListeCommuneFiltrees);

                    }

                }
            }
        }

        /// <summary>
        /// The setter has no equality check, so every search result replaces the list and raises a
        /// change, even when the list is identical.
        /// </summary>
        public List<ElementListeCommune> ListeCommuneFiltrees
        {
            get => _ListeCommuneFiltrees; 
            set
            {
                SetProperty(ref _ListeCommuneFiltrees, value);
            }
        }

        #endregion


        #region propList
        /// <summary>
        /// Passes straight through to Business.Titre.
        /// </summary>
        public Titre Civilite
        {
            get => Business.Titre; set
            {
                if (Business.Titre != value)
                {
                    Business.Titre = value;
                    RaisePropertyChanged(() => Business.Titre);
                }
            }
        }

        public string Nom
        {
            get => Business.ContNom; set
            {
                if (Business.ContNom != value)
                {
                    Business.ContNom = value;
                    RaisePropertyChanged(() => Nom);
                }
            }
        }

        public string Prenom
        {
            get => Business.ContPrenom; set
            {
                if (Business.ContPrenom != value)
                {
                    Business.ContPrenom = value;
                    RaisePropertyChanged(() => Prenom);
                }
            }
        }

        public string RaisonSociale
        {
            get => Business.ContRaisonSociale; set
            {
                if (Business.ContRaisonSociale != value)
                {
                    Business.ContRaisonSociale = value;
                    RaisePropertyChanged(() => RaisonSociale);
                }
            }
        }

        public string Voie
        {
            get => Business.ContAdresse1; set
            {
                if (Business.ContAdresse1 != value)
                {
                    Business.ContAdresse1 = value;
                    RaisePropertyChanged(() => Voie);
                }
            }
        }

        public string Complement
        {
            get => Business.ContAdresse2; set
            {
                if (Business.ContAdresse2 != value)
                {
                    Business.ContAdresse2 = value;
                    RaisePropertyChanged(() => Complement);
                }
            }
        }

        public string Cedex
        {
            get => Business.ContCedex; set
            {
                if (Business.ContCedex != value)
                {
                    Business.ContCedex = value;
                    RaisePropertyChanged(() => Cedex);
                }
            }
        }

        public string Telephone
        {
            get => Business.ContTelephone; set
            {
                if (Business.ContTelephone != value)
                {
                    Business.ContTelephone = value;
                    RaisePropertyChanged(() => Telephone);
                }
            }
        }

        public string Fax
        {
            get => Business.ContFax; set
            {
                if (Business.ContFax != value)
                {
                    Business.ContFax = value;
                    RaisePropertyChanged(() => Fax);
                }
            }
        }

        public string Portable
        {
            get => Business.ContPortable; set
            {
                if (Business.ContPortable != value)
                {
                    Business.ContPortable = value;
                    RaisePropertyChanged(() => Portable);
                }
            }
        }

        public string Email
        {
            get => Business.ContEmail; set
            {
                if (Business.ContEmail != value)
                {
                    Business.ContEmail = value;
                    RaisePropertyChanged(() => Email);
                }
            }
        }

        public string SiteWeb
        {
            get => Business.ContSiteWeb; set
            {
                if (Business.ContSiteWeb != value)
                {
                    Business.ContSiteWeb = value;
                    RaisePropertyChanged(() => SiteWeb);
                }
            }
        }

        public string Identifiant
        {
            get => Business.ContIdentifiant; set
            {
                if (Business.ContIdentifiant != value)
                {
                    Business.ContIdentifiant = value;
                    RaisePropertyChanged(() => Identifiant);
                }
            }
        }

        /// <summary>
        /// Nullable, so an empty field leaves ContFactureNumero null instead of zero.
        /// </summary>
        public int? FactureNumero
        {
            get => Business.ContFactureNumero; set
            {
                if (Business.ContFactureNumero != value)
                {
                    Business.ContFactureNumero = value;
                    RaisePropertyChanged(() => FactureNumero);
                }
            }
        }

        public string IdentifiantCompta
        {
            get => Business.ContIdentifiantCompta; set
            {
                if (Business.ContIdentifiantCompta != value)
                {
                    Business.ContIdentifiantCompta = value;
                    RaisePropertyChanged(() => IdentifiantCompta);
                }
            }
        }

        public bool EstInternet
        {
            get => Business.EstInternet; set
            {
                if (Business.EstInternet != value)
                {
                    Business.EstInternet = value;
                    RaisePropertyChanged(() => EstInternet);
                }
            }
        }

        /// <summary>
        /// A country whose PaysId is null is compared as the empty string. For example, an entry
        /// with a null PaysId matches when Business.PaysID is "", and the setter stores "" for it
        /// instead of null. The setter dereferences value, so a null selection is not handled.
        /// </summary>
        public ElementListePays PaysSelectionne
        {
            get
            {
                return ListePays?.Where(x => Business.PaysID == (x.PaysId ?? "")).FirstOrDefault();
            }
            set
            {
                if (_PaysSelectionne != value)
                {
                    Business.PaysID = value.PaysId ?? "";

                    SetProperty(ref _PaysSelectionne, value);
                }
            }
        }

        /// <summary>
        /// Raises PaysSelectionne because the selection getter searches this list.
        /// </summary>
        public List<ElementListePays> ListePays
        {
            get { return _ListePays; }
            set
            {
                if (_ListePays != value)
                {
                    SetProperty(ref _ListePays, value);
                    RaisePropertyChanged(() => PaysSelectionne);
                }
            }
        }

        /// <summary>
        /// A contact whose ContActif is null is shown as inactive. The setter always writes the
        /// value and raises a change, even when nothing changed.
        /// </summary>
        public bool IsActive
        {
            get { if (Business.ContActif.HasValue) return Business.ContActif.Value; else return false; }
            set
            {
                Business.ContActif = value; RaisePropertyChanged(() => IsActive);
            }
        }

        /// <summary>
        /// The setter raises no change notification, so binding updates depend on the value set
        /// before the view binds, as ConstruireOnglet does.
        /// </summary>
        public bool IsInformationsSelected
        {
            get { return _IsInformationsSelected; }
            set
            {
                _IsInformationsSelected = value;
            }
        }
        #endregion

        #region commandes

        /// <summary>
        /// Each read builds a new MvxCommand around onEnregistrerCommand.
        /// </summary>
        public IMvxCommand EnregistrerCommand
        {
            get { return new MvxCommand(onEnregistrerCommand); }
        }

        /// <summary>
        /// async void: SafeExecuteAsync reports a failure of SaveOffice and closes the loading
        /// dialog either way.
        /// </summary>
        private async void onEnregistrerCommand()
        {
            UserDialogsExtensions.ShowLoading("Enregistrement ...");
            await SafeExecuteAsync(SaveOffice);
        }

        public IMvxCommand SelectInformationsCommand
        {
            get { return new MvxCommand(SelectInformations); }
        }

        /// <summary>
        /// Only the Informations tab exists, so this command just marks it as selected again.
        /// </summary>
        private void SelectInformations()
        {
            IsInformationsSelected = true;
        }

        #endregion

        /// <summary>
        /// Shows text only when both the last editor and the update date are present; a null
        /// ContDateMAJ formats as an empty string and fails the second test. The text combines the
        /// date formatted by the given pattern with ContMAJUtilisateur, which SaveOffice sets to
        /// "utilisateur" on every save.
        /// </summary>
        public string DerniereMaj => (!string.IsNullOrEmpty(Business.ContMAJUtilisateur) && !string.IsNullOrEmpty(Business.ContDateMAJ.ToString())) ? "Dernière mise à jour le " + Business.ContDateMAJ.Value.ToString("dd/MM/yyy") + " par " + Business.ContMAJUtilisateur : "";
    }
}
