/*
 * Backs the screen that creates or edits one user account (the Business Utilisateur). It loads
 * organisation and title choices for pickers, exposes the user's fields as bindable properties,
 * and saves through the API. Whether the user is new is decided by UtilisateurID being Guid.Empty:
 * saving then creates instead of updating, and the account-activation button stays disabled until
 * a create returns an id. Picker selections are read back from Business.OrganismeID and
 * Business.TitreID rather than kept as separate state, so a selection can only show once its list
 * is loaded. Each save also refreshes the user's entry in CacheManager.Cache.LesUtilisateurs.
 */
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.DTO.Utilisateur;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Mobile.Core.Attributes;
using Jalvoto.Glam.Mobile.Core.Extension;
using Jalvoto.Glam.Mobile.Core.Services.Implementations;
using Jalvoto.Glam.Mobile.Core.Services.Manager;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using MvvmCross.Commands;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesUtilisateurs
{


    [Navigation("Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesUtilisateurs.LesUtilisateursDetailView")]
    public class LesUtilisateursDetailViewModel : BaseViewModel<Utilisateur>
    {


        #region attributs


        private bool _IsInformationsSelected = false;
        private bool _IsOngletSignEnabled;
        private bool _IsSignSelected = false;
        private List<ElementListeOrganisme> _ListeOrganisme = null;
        /// <summary>
        /// Used only for change detection in the OrganismeSelectionne setter; the getter derives
        /// the selection from Business.OrganismeID instead.
        /// </summary>
        private ElementListeOrganisme _OrganismeSelectionne = null; 
        /// <summary>
        /// Used only for change detection in the TitresSelectionne setter; the getter derives the
        /// selection from Business.TitreID.
        /// </summary>
        private ElementListeTitre _TitresSelectionne = null ; 
        private List<ElementListeTitre> _ListeTitres = null;

        private ElementUploadFileViewModel _SignatureFileUpload = null;
        #endregion attributs


        #region Initialisation

        public override async Task Initialize()
        {
            await base.Initialize();
            IsInformationsSelected = true;
            // LoadOrganismes and LoadTitres are started without being awaited, so ConstruireOnglet
            // can run before the lists arrive; their property setters notify the selections once
            // the lists are assigned.
            LoadOrganismes();
            LoadTitres();
            ConstruireOnglet();
        }

        private void ConstruireOnglet()
        {
            // Tab and button enabling depend on whether the user already exists; for a new user
            // the activation button stays disabled until OnEnregistrer enables it after the
            // create.
            IsOngletSignEnabled = Business.UtilisateurID != Guid.Empty;
            var _ongletInformations = new Tuple<string, bool>("Informations", true);
            // The button list takes a plain Action, so ActivationDeCompte is wrapped in an async
            // lambda.
            var _ongletSignature = new Tuple<string, bool, Action>("Activation du compte", Business.UtilisateurID != Guid.Empty, async () => await ActivationDeCompte());
            // Only the information tab is passed to InitOnglets; account activation is offered as
            // a button instead.
            InitOnglets(new List<Tuple<string, bool>>() { _ongletInformations });
            InitBoutons(new List<Tuple<string, bool, Action>>() { _ongletSignature });

        }
        public async Task LoadOrganismes()
        {
            List<ElementListeOrganisme> _liste = new List<ElementListeOrganisme>();

            var organismes = await new ApiServiceImpl<Organisme>().ApiGetList();
            // Supervisors get every organisation as a choice; other sessions get a single entry,
            // their own session organisation.
            if (ApplicationViewModel.Instance.Session.IsSuperviseur)
            {
                organismes.ForEach(x =>
                {
                    _liste.Add(new ElementListeOrganisme()
                    {
                        Libelle = x.OrgaNom
                        ,
                        OrganismeId = x.OrganismeID
                    });
                });
            }
            else
            {
                // With no organisation in the session this looks up Guid.Empty, and FirstOrDefault
                // returns null if no organisation matches; the entry then has no label.
                var currentOrganismeId = ApplicationViewModel.Instance.Session.OrganismeID ?? Guid.Empty;
                _liste.Add(new ElementListeOrganisme()
                {
                    Libelle = organismes.FirstOrDefault(x => x.OrganismeID == currentOrganismeId)?.OrgaNom
                    ,
                    OrganismeId = currentOrganismeId
                });
            }

            // Assigned once the list is complete, so the ListeOrganisme setter notifies
            // OrganismeSelectionne a single time with the full list.
            ListeOrganisme = _liste;
        }

        public async Task LoadTitres()
        {
            var titres = await new ApiServiceImpl<Titre>().ApiGetList();
            List<ElementListeTitre> _liste = new List<ElementListeTitre>();

            titres.ForEach(x =>
            {
                _liste.Add(new ElementListeTitre()
                {
                    Libelle = x.TitrLibelle
                    ,
                    TitreId = x.TitreID
                });

            });

            // Assigned once, so the ListeTitres setter renotifies TitresSelectionne with the full
            // list.
            ListeTitres = _liste;
        }
        #endregion Initialisation


        #region proprietes

        public bool IsInformationsSelected
        {
            get
            {
                return _IsInformationsSelected;
            }
            set
            {
                if (_IsInformationsSelected != value)
                {
                    SetProperty(ref _IsInformationsSelected, value);
                }
            }
        }

        public bool IsOngletSignEnabled
        {
            get { return _IsOngletSignEnabled; }
            set
            {
                if (_IsOngletSignEnabled != value)
                {
                    SetProperty(ref _IsOngletSignEnabled, value);
                }
            }
        }

        public bool IsSignSelected
        {
            get
            {
                return _IsSignSelected;
            }
            set
            {
                if (_IsSignSelected != value)
                {
                    SetProperty(ref _IsSignSelected, value);
                }
            }
        }

        /// <summary>
        /// True only while editing a user not yet created, with the signature tab selected.
        /// </summary>
        public bool IsSignVisible { get => Business.UtilisateurID == Guid.Empty && _IsSignSelected; }

        /// <summary>
        /// The selection is null until the organisation list is loaded or when no entry matches, so
        /// this stays true in those cases.
        /// </summary>
        public bool IsOrganismeChecked => OrganismeSelectionne == null ? true : false;
        public bool IsEmailChecked => Email == null || Email.Length == 0 ? true : false;
        public bool IsPrenomChecked => Prenom == null || Prenom.Length == 0 ? true : false;
        public bool IsNomChecked => Nom == null || Nom.Length == 0 ? true : false;

        /// <summary>
        /// Despite its name, true when at least one required field is missing: an empty Nom, Prenom
        /// or Email, or no organisation matching Business.OrganismeID. OnEnregistrer saves only
        /// when it is false.
        /// </summary>
        public bool IsRequiredSet => IsNomChecked || IsPrenomChecked || IsEmailChecked || IsOrganismeChecked;


        public string NomComplet { get => Business.UtilNom + " " + Business.UtilPrenom; }
        public string Nom
        {
            get { return Business.UtilNom; }
            set
            {
                if (Business.UtilNom != value)
                {
                    Business.UtilNom = value;
                    // NomComplet and IsNomChecked are computed from the name, so they are notified
                    // here as well.
                    RaisePropertyChanged(() => Nom);
                    RaisePropertyChanged(() => NomComplet);
                    RaisePropertyChanged(() => IsNomChecked);
                }
            }
        }

        public string Prenom
        {
            get { return Business.UtilPrenom; }
            set
            {
                if (Business.UtilPrenom != value)
                {
                    Business.UtilPrenom = value;
                    RaisePropertyChanged(() => Prenom);
                    RaisePropertyChanged(() => NomComplet);
                    RaisePropertyChanged(() => IsPrenomChecked);
                }
            }
        }

        public Titre Civilite
        {
            get { return Business.Titre; }
            set
            {
                if (Business.Titre != value)
                {
                    Business.Titre = value;
                    RaisePropertyChanged(() => Business.Titre);
                }
            }
        }

        public string Email
        {
            get { return Business.UtilEmail; }
            set
            {
                if (Business.UtilEmail != value)
                {
                    // The change test uses the raw value but the trimmed value is stored: entering
                    // " abc " stores "abc".
                    Business.UtilEmail = value?. Trim() ; 
                    RaisePropertyChanged(() => Email);
                    RaisePropertyChanged(() => IsEmailChecked);
                }
            }
        }

        public eProfilUtilisateur Profil
        {
            get { return Business.Profil.Value; }
            set
            {
                // Both sides are compared as nullable ints, so a stored null profile differs from
                // any value set.
                if ((int?)Business.Profil != (int?)value )
                {
                    Business.Profil = value;
                    RaisePropertyChanged(() => Profil);
                }
            }
        }

        public List<ElementListeOrganisme> ListeOrganisme
        {
            get
            {
                return _ListeOrganisme;
            }
            set
            {

                if (_ListeOrganisme != value)
                {
                    SetProperty(ref _ListeOrganisme, value);
                    // OrganismeSelectionne is derived from this list, so it is renotified when the
                    // list is replaced, letting a picker show the user's organisation once it is
                    // loaded.
                    RaisePropertyChanged(() => OrganismeSelectionne);
                }
            }
        }

        public ElementListeOrganisme OrganismeSelectionne
        {
            get
            {
                // Reads the selection back from the user record; null while the list is unloaded
                // or when no entry matches.
                return ListeOrganisme?.Where(x => Business.OrganismeID == x.OrganismeId).FirstOrDefault();
            }
            set
            {
                if (_OrganismeSelectionne != value)
                {
                    // The chosen id goes straight into the user record, which both the getter and
                    // the save read.
                    Business.OrganismeID = value.OrganismeId;
                    SetProperty(ref _OrganismeSelectionne, value);
                    RaisePropertyChanged(() => IsOrganismeChecked);
                }
            }
        }


        public ElementListeTitre TitresSelectionne
        {
            get
            {
                return ListeTitres?.Where(x => Business.TitreID == x.TitreId).FirstOrDefault();
            }
            set
            {
                // A null selection is ignored, leaving Business.TitreID unchanged.
                if (_TitresSelectionne != value && value != null)
                {
                    Business.TitreID = value.TitreId;
                    SetProperty(ref _TitresSelectionne, value);
                }
            }
        }
        public List<ElementListeTitre> ListeTitres
        {
            get
            {
                return _ListeTitres;
            }
            set
            {

                if (_ListeTitres != value)
                {
                    SetProperty(ref _ListeTitres, value);
                    RaisePropertyChanged(() => TitresSelectionne);
                }
            }
        }

        /// <summary>
        /// The three profile flags act like radio buttons: setting one to true writes its profile,
        /// setting false does nothing, and no change notification is raised for any of them.
        /// </summary>
        public bool IsLecteurChecked
        {
            get { return Business.Profil == eProfilUtilisateur.Lecteur; }
            set
            {
                if (value)
                {
                    Business.Profil = eProfilUtilisateur.Lecteur;
                }
            }
        }

        public bool IsRedacteurChecked
        {
            get { return Business.Profil == eProfilUtilisateur.Rédacteur; }
            set
            {
                if (value)
                {
                    Business.Profil = eProfilUtilisateur.Rédacteur;
                }
            }
        }
        public bool IsAdministrateurChecked
        {
            get { return Business.Profil == eProfilUtilisateur.Administrateur; }
            set
            {
                if (value)
                {
                    Business.Profil = eProfilUtilisateur.Administrateur;
                }
            }
        }

        /// <summary>
        /// Writes straight through to Business.UtilActif without raising a change notification.
        /// </summary>
        public bool? IsActifChecked
        {
            get { return Business.UtilActif; }
            set
            {
                Business.UtilActif = value;
            }
        }
        public ElementUploadFileViewModel SignatureFileUpload
        {
            get
            {
                // Built on first read from the user's id and signature at that moment, then
                // reused. When a file is chosen, the callback stores it in UtilSignature and saves
                // the whole user through OnEnregistrer.
                if (_SignatureFileUpload == null)
                    _SignatureFileUpload = new ElementUploadFileViewModel( eTypeDocument.Signature, Business.UtilisateurID, !string.IsNullOrEmpty(Business.UtilSignature), Business.UtilSignature, async fichier => { Business.UtilSignature = fichier; await OnEnregistrer(); });


                return _SignatureFileUpload;
            }

        }


        #endregion proprietes


        #region Commande 

        /// <summary>
        /// Each read returns a new command; the save runs inside SafeExecuteAsync, tagged with the
        /// command name.
        /// </summary>
        public IMvxCommand EnregistrerCommand => new MvxAsyncCommand(() => SafeExecuteAsync(async () => await OnEnregistrer(), "EnregistrerCommand"));

        private async Task OnEnregistrer()
        {
            if (!IsRequiredSet)
            {
                UserDialogsExtensions.ShowLoading("Enregistrement ...");
                if (Business.UtilisateurID == Guid.Empty)
                {
                    // The user returned by the API replaces Business, which is how the new
                    // UtilisateurID reaches the rest of the view model and the cache entry below.
                    Business = await new ApiServiceImpl<Utilisateur>().ApiCreate(Business);
                    if (!string.IsNullOrWhiteSpace(Business.UtilEmail)) {
                        // After the create, every button is enabled and activation starts at once.
                        // That call is not awaited, so its dialogs can appear while the save is
                        // still finishing.
                        foreach (var bouton in ListeBoutons) bouton.IsEnabled = true;
                        ActivationDeCompte();
                    }
                   
                }
                else
                {
                    // The Organisme object is set to null before the update; OrganismeID still
                    // carries the organisation.
                    Business.Organisme = null;
                    await new ApiServiceImpl<Utilisateur>().ApiUpdate(Business);
                    // The cached entry for this user is removed so the Add below replaces it
                    // instead of adding a second entry.
                    CacheManager.Cache.LesUtilisateurs.Remove(CacheManager.Cache.LesUtilisateurs.Where(x => x.ID == Business.UtilisateurID).FirstOrDefault());
                }
                // Runs after both create and update, so the cache holds the saved name,
                // organisation and profile; a null profile is cached as 0.
                CacheManager.Cache.LesUtilisateurs.Add(new CInfoUtilisateur()
                {
                    ID = Business.UtilisateurID
                    ,
                    Nom = Business.UtilNom
                    ,
                    Prenom = Business.UtilPrenom
                    ,
                    OrganismeID = Business.OrganismeID
                    ,
                    Profil = (long)(int)(Business.Profil ?? 0)
                });
                await UserDialogsExtensions.EndingLoading();
                UserDialogsExtensions.Toast("Enregistrement effectué", UserDialogsExtensions.eToastType.Ok);

            }
            else
                UserDialogsExtensions.Toast("Champ obligatoire non rempli", UserDialogsExtensions.eToastType.Error);
        }


        public IMvxCommand SelectInformationsCommand => new MvxCommand(SelectInformations);

        /// <summary>
        /// Clears the other flag first, so the two tab flags are never both true.
        /// </summary>
        void SelectInformations()
        {
            IsSignSelected = false;
            IsInformationsSelected = true;

        }

        public IMvxCommand SelectSignCommand => new MvxCommand(SelectSign);

        /// <summary>
        /// Clears the information flag before setting the signature flag, so the two are never both
        /// true.
        /// </summary>
        void SelectSign()
        {
            IsInformationsSelected = false;
            IsSignSelected = true;

        }


        /// <summary>
        /// Checks that the user is saved and then that it has an email, and asks for confirmation
        /// before sending. A failed check shows a message and stops.
        /// </summary>
        private async Task ActivationDeCompte()
        {
            if (Business.UtilisateurID == Guid.Empty)
            {
                // Waits for the dialog; the method returns before any email is sent.
                await UserDialogsExtensions.ConfirmAsync("Veuillez d'abord enregistrer l'utilisateur courant.", "Activation de compte", "Ok");
                return;
            }
            
            if (string.IsNullOrWhiteSpace(Business.UtilEmail)) { 
                 await UserDialogsExtensions.ConfirmAsync("Veuillez d'abord renseigner une adresse email.", "Activation de compte", "Ok");
                return;
            }

            if (await UserDialogsExtensions.ConfirmAsync("Envoyer un email d'initialition de mot de passe à l'adresse " + Business.UtilEmail + " ?", "Activation de compte", "Ok"))
            {
                await Envoyer();
            }
        }

        private async Task Envoyer()
        {
            CritereActivationCompte critere = new CritereActivationCompte() { Email = Business.UtilEmail };
            // Posts only the email to the EnvoyerParametresAcces endpoint. The boolean result
            // decides whether a confirmation is shown; false shows nothing.
            bool resultat = await ApplicationViewModel.Instance.APIClient.PostAsync<CritereActivationCompte, bool>($"{ApplicationViewModel.URI_UTILISATEUR}EnvoyerParametresAcces", critere);
            if ( resultat )
            {
                await UserDialogsExtensions.ConfirmAsync($"Un email a été envoyé à l'adresse {Business.UtilEmail}.", "", "Ok");
            }
        }
        #endregion Commande

        public string DerniereMaj
        {
            get
            {
                if (!string.IsNullOrEmpty(Business.UtilMAJUtilisateur))
                {
                    // UtilDateMAJ is nullable, and a null nullable gives an empty ToString, so the
                    // text is only built when a date is present.
                    if (!string.IsNullOrEmpty(Business.UtilDateMAJ.ToString()))
                    {
                        return "Dernière mise à jour le " + Business.UtilDateMAJ.Value.ToString("dd/MM/yyy") + " par " + Business.UtilMAJUtilisateur;
                    }
                }
                // Empty when no updater name or no date is recorded.
                return "";
            }
        }

        #region Element

        /// <summary>
        /// Picker item pairing a display label with the organisation id that the selection writes
        /// into Business.OrganismeID.
        /// </summary>
        public class ElementListeOrganisme
        {
            public string Libelle { get; set; }
            public Guid OrganismeId { get; set; }
        }


        /// <summary>
        /// Picker item pairing a title label with the id that the selection writes into
        /// Business.TitreID.
        /// </summary>
        public class ElementListeTitre
        {

            public string Libelle { get; set; }
            public int TitreId { get; set; }
        }
        #endregion Element

    }


}
