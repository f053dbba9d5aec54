/*
 * Edits one user, held in Business, on an admin detail screen with an information tab, a signature
 * tab and an account activation button. Initialize starts the organisation and title loads without
 * awaiting them, so the pickers resolve their selection later, when the list setters raise
 * OrganismeSelectionne and TitresSelectionne. Bound properties write straight into Business and
 * raise the notifications of the values derived from them. The Is...Checked flags are true when a
 * required field is empty, and IsRequiredSet blocks saving while any of them is true. Saving
 * creates or updates the user through the API and refreshes the cached user list.
 */
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using System;
using System.Collections.Generic;
using Jalvoto.Glam.Models;
using MvvmCross.ViewModels;
using Jalvoto.Glam.Mobile.Core.Services.Implementations;
using MvvmCross.Commands;
using System.Threading.Tasks;
using Jalvoto.Glam.Mobile.Core.Services.Manager.Implementations;
using Jalvoto.Glam.Mobile.Core.Services.Manager;
using Acr.UserDialogs;
using Jalvoto.Glam.Mobile.Core.Attributes;
using MvvmCross;
using Jalvoto.Glam.Mobile.Core.Extension;
using Jalvoto.Glam.Models.DTO.Utilisateur;
using System.Linq;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesUtilisateurs
{
    [Attributes.Navigation("Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesUtilisateurs.LesUtilisateursDetailView")]

    public class LesUtilisateursDetailViewModel : BaseViewModel<Models.Utilisateur>
    {
        /// <summary>
        /// LoadOrganismes and LoadTitres are async void, so each returns at its first await and
        /// ConstruireOnglet runs before either list has arrived.
        /// </summary>
        public async override Task Initialize()
        {
            await base.Initialize();
            IsInformationsSelected = true;
            LoadOrganismes();
            LoadTitres();
            ConstruireOnglet();
        }

        private bool _IsInformationsSelected;
        public bool IsInformationsSelected
        {
            get { return _IsInformationsSelected; }
            set { if (_IsInformationsSelected != value) SetProperty(ref _IsInformationsSelected, value); }
        }

        private bool _IsOngletSignEnabled;
        public bool IsOngletSignEnabled
        {
            get { return _IsOngletSignEnabled; }
            set { if (_IsOngletSignEnabled != value) SetProperty(ref _IsOngletSignEnabled, value); }
        }

        private bool _IsSignSelected;
        public bool IsSignSelected
        {
            get { return _IsSignSelected; }
            set { if (_IsSignSelected != value) SetProperty(ref _IsSignSelected, value); }
        }

        public bool IsSignVisible
        {
            // Only true for a saved user with the signature tab selected; a user without an ID
            // never shows it.
            get { return Business.UtilisateurID != Guid.Empty && _IsSignSelected; }
        }

        /// <summary>
        /// The signature tab and the activation button are enabled only when the user already has
        /// an ID, that is, has been saved. Each tuple holds a label and an enabled flag, and the
        /// button's tuple also holds its action.
        /// </summary>
        private void ConstruireOnglet()
        {
            IsOngletSignEnabled = Business.UtilisateurID != Guid.Empty;
            Tuple<String, bool> Information = new Tuple<string, bool>("Informations", true);
            Tuple<String, bool, Action> ActiverCompte = new Tuple<string, bool, Action>("Activation du compte", Business.UtilisateurID != Guid.Empty, ActivationDeCompte);
            InitOnglets(new List<Tuple<string, bool>>() { Information});
            InitBoutons(new List<Tuple<string, bool, Action>>() { ActiverCompte});
        }

        /// <summary>
        /// A supervisor may pick any organisation returned by the API; any other user gets a single
        /// entry for the session's organisation. If the session has no OrganismeID,
        /// GetValueOrDefault gives Guid.Empty and the entry carries that ID.
        /// </summary>
        public async void LoadOrganismes()
        {
            List<ElementListeOrganisme> liste = new List<ElementListeOrganisme>();
            List<Organisme> organismes = await new ApiServiceImpl<Organisme>().ApiGetList();
            if (ApplicationViewModel.Instance.Session.IsSuperviseur)
            {
                organismes.ForEach(x =>
                {
                    liste.Add(new ElementListeOrganisme() { Libelle = x.OrgaNom, OrganismeId = x.OrganismeID });
                });
            }
            else
            {
                Guid currentOrganismeId = ApplicationViewModel.Instance.Session.OrganismeID.GetValueOrDefault();
                // FirstOrDefault returns null if the session organisation is not in the server
                // list; the entry then has no label.
                liste.Add(new ElementListeOrganisme() { Libelle = organismes.FirstOrDefault(x => x.OrganismeID == currentOrganismeId)?.OrgaNom, OrganismeId = currentOrganismeId });
            }
            // The setter raises OrganismeSelectionne, so the picker shows the organisation
            // matching Business.OrganismeID once the list exists.
            ListeOrganisme = liste;
        }

        /// <summary>
        /// Maps every title from the API to a label and ID pair for the picker; assigning
        /// ListeTitres then raises TitresSelectionne.
        /// </summary>
        public async void LoadTitres()
        {
            List<Titre> titres = await new ApiServiceImpl<Titre>().ApiGetList();
            List<ElementListeTitre> liste = new List<ElementListeTitre>();
            titres.ForEach(x =>
            {
                liste.Add(new ElementListeTitre() { Libelle = x.TitrLibelle, TitreId = x.TitreID });
            });
            ListeTitres = liste;
        }


        /// <summary>
        /// True means missing: no organisation in the loaded list matches Business.OrganismeID,
        /// which is also the case before the list arrives.
        /// </summary>
        public bool IsOrganismeChecked
        {
            get
            {
                if (OrganismeSelectionne != null)
                    return false;
                return true;
            }
        }

        /// <summary>
        /// Null and empty both count as missing. Since the Email setter trims, a value of only
        /// spaces is stored as empty and also counts as missing.
        /// </summary>
        public bool IsEmailChecked
        {
            get
            {
                if (Email != null && Email.Length > 0)
                    return false;
                return true;
            }
        }

        public bool IsPrenomChecked
        {
            get
            {
                if (Prenom != null && Prenom.Length > 0)
                    return false;
                return true;
            }
        }

        public bool IsNomChecked
        {
            get { 
                if (Nom != null && Nom.Length > 0)
                    return false;
                return true;
            
            }
        }

        /// <summary>
        /// True when at least one required field is missing; OnEnregistrer saves only when this is
        /// false.
        /// </summary>
        public bool IsRequiredSet
        {
            get { return IsNomChecked || IsPrenomChecked || IsEmailChecked || IsOrganismeChecked; }
        }

        /// <summary>
        /// Last name first, then first name, joined by a space; a null part becomes empty, so Nom
        /// "A" with no Prenom gives "A ".
        /// </summary>
        public string NomComplet
        {
            get
            {
                return Business.UtilNom + " " + Business.UtilPrenom;
            }
        }

        public String Nom
        {
            get { return Business.UtilNom; }
            // NomComplet and IsNomChecked are derived from UtilNom, so their notifications are
            // raised together with Nom's.
            set { if (Business.UtilNom != value) { Business.UtilNom = value; RaisePropertyChanged(() => Nom); RaisePropertyChanged(() => NomComplet); RaisePropertyChanged(()=>IsNomChecked); } }
        }

        public String Prenom
        {
            get { return Business.UtilPrenom; }
            set { if (Business.UtilPrenom != value)  { Business.UtilPrenom = value; RaisePropertyChanged(() => Prenom); RaisePropertyChanged(() => NomComplet); RaisePropertyChanged(() => IsPrenomChecked); } }
        }

        public Titre Civilite
        {
            get { return Business.Titre; }
            set { if (Business.Titre != value) { Business.Titre = value; RaisePropertyChanged(() => Business.Titre); } }
        }

        public String Email
        {
            get { return Business.UtilEmail; }
            // The incoming value is compared before trimming but stored trimmed, so " x " is saved
            // as "x".
            set { if (Business.UtilEmail != value) { Business.UtilEmail = value?.Trim(); RaisePropertyChanged(() => Email); RaisePropertyChanged(() => IsEmailChecked); } }
        }

        public Models.Enums.eProfilUtilisateur Profil
        {
            get { return Business.Profil.Value; }
            set { if (Business.Profil != value) { Business.Profil = value; RaisePropertyChanged(() => Profil); } }
        }


        public class ElementListeOrganisme
        {
            public string Libelle { get; set; }
            public Guid OrganismeId { get; set; }
        }
        private List<ElementListeOrganisme> _ListeOrganisme;
        public List<ElementListeOrganisme> ListeOrganisme
        {
            get
            {
                return _ListeOrganisme;
            }
            set
            {
                // A new list changes what OrganismeSelectionne returns, since that getter searches
                // the current list.
                if (_ListeOrganisme != value)
                {
                    SetProperty(ref _ListeOrganisme, value);
                    RaisePropertyChanged(() => OrganismeSelectionne);
                }
            }
        }
        private ElementListeOrganisme _OrganismeSelectionne;
        /// <summary>
        /// The getter ignores the backing field and looks up Business.OrganismeID in
        /// ListeOrganisme, returning null while the list is not loaded or nothing matches. The
        /// setter stores the chosen ID in Business, which is what gets saved, and refreshes the
        /// required-field flag.
        /// </summary>
        public ElementListeOrganisme OrganismeSelectionne
        {
            get
            {
                return ListeOrganisme?.Where(x => Business.OrganismeID == x.OrganismeId)?.FirstOrDefault();
            }
            set
            {
                if (_OrganismeSelectionne != value)
                {
                    Business.OrganismeID = value.OrganismeId;
                    SetProperty(ref _OrganismeSelectionne, value);
                    RaisePropertyChanged(() => IsOrganismeChecked);
                }
            }
        }

        private ElementListeTitre _TitresSelectionne;
        /// <summary>
        /// Same lookup as OrganismeSelectionne, keyed on Business.TitreID against ListeTitres;
        /// choosing a title writes its ID into Business.
        /// </summary>
        public ElementListeTitre TitresSelectionne
        {
            get
            {
                return ListeTitres?.Where(x => Business.TitreID == x.TitreId)?.FirstOrDefault();
            }
            set
            {
                if (_TitresSelectionne != value)
                {
                    Business.TitreID = value.TitreId;
                    SetProperty(ref _TitresSelectionne, value);
                }
            }
        }

        public class ElementListeTitre
        {
            public string Libelle { get; set; }
            public int TitreId { get; set; }
        }

        private List<ElementListeTitre> _ListeTitres;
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
        /// The Lecteur, Redacteur and Administrateur flags act as a radio group over
        /// Business.Profil. Setting one to true replaces the profile, and setting one to false
        /// changes nothing, so these setters never clear the profile.
        /// </summary>
        public bool IsLecteurChecked
        {
            get
            {
                return Business.Profil == Models.Enums.eProfilUtilisateur.Lecteur;
            }
            set
            {
                if (value)
                    Business.Profil = Models.Enums.eProfilUtilisateur.Lecteur;
            }
        }

        public bool IsRedacteurChecked
        {
            get
            {
                return Business.Profil == Models.Enums.eProfilUtilisateur.Redacteur;
            }
            set
            {
                if (value)
                    Business.Profil = Models.Enums.eProfilUtilisateur.Redacteur;
            }
        }

        public bool IsAdministrateurChecked
        {
            get
            {
                return Business.Profil == Models.Enums.eProfilUtilisateur.Administrateur;
            }
            set
            {
                if (value)
                    Business.Profil = Models.Enums.eProfilUtilisateur.Administrateur;
            }
        }

        /// <summary>
        /// Passes the nullable active flag through unchanged; null stays null.
        /// </summary>
        public bool? IsActifChecked
        {
            get
            {
                return Business.UtilActif;
            }
            set
            {
                Business.UtilActif = value;
            }
        }

        private ElementUploadFileViewModel _SignatureFileUpload;

        /// <summary>
        /// Created once, on first access, with the user ID and the signature present at that
        /// moment. When a file is chosen, the callback stores it in UtilSignature and saves the
        /// whole user through OnEnregistrer, which also runs the required-field check.
        /// </summary>
        public ElementUploadFileViewModel SignatureFileUpload
        {
            get
            {
                if (_SignatureFileUpload == null)
                    _SignatureFileUpload = new ElementUploadFileViewModel(Models.Enums.eTypeDocument.Signature, Business.UtilisateurID, !string.IsNullOrEmpty(Business.UtilSignature), Business.UtilSignature,async (fichier)=> {
                        Business.UtilSignature = fichier;
                        await OnEnregistrer();
                    });
                return _SignatureFileUpload;
            }
        }



        public IMvxCommand EnregistrerCommand
        {
            get
            {
                return new MvxCommand(async () => await OnEnregistrer());
            }
        }

        /// <summary>
        /// Nothing is sent while a required field is missing; the user only gets an error toast.
        /// </summary>
        private async Task OnEnregistrer()
        {
            if (IsRequiredSet == false)
            {
                UserDialogs.Instance.ShowLoading("Enregistrement ...");
                try
                {
                // An empty ID marks a user not yet saved, so it is created. The object returned by
                // ApiCreate replaces Business and carries the new ID, which later saves and the
                // activation step rely on.
                if (Business.UtilisateurID == Guid.Empty)
                {
                    Business = await new ApiServiceImpl<Models.Utilisateur>().ApiCreate(Business);
                    // When an email is on file, the buttons that ConstruireOnglet disabled for an
                    // unsaved user are enabled and the activation prompt opens at once; it now
                    // passes its saved-user check.
                    if (!string.IsNullOrWhiteSpace(Business.UtilEmail))
                    {
                        foreach(var e in ListeBoutons)
                        {
                            e.IsEnabled = true;
                        }
                        ActivationDeCompte();
                        
                    }                    
                }
                else
                {
                    // The Organisme object, which the list screen attaches to each user, is
                    // cleared before the update; the link is kept in OrganismeID.
                    Business.Organisme = null;
                    await new ApiServiceImpl<Models.Utilisateur>().ApiUpdate(Business);
                    // The old cache entry is removed here and a fresh one is added below, so an
                    // update replaces the entry instead of adding a second one.
                    CacheManager.Cache.LesUtilisateurs.Remove(CacheManager.Cache.LesUtilisateurs.Where(x => x.ID == Business.UtilisateurID).FirstOrDefault());
                }
                // A null Profil is cached as 0, through GetValueOrDefault and the cast to long.
                CacheManager.Cache.LesUtilisateurs.Add(new Models.CInfoUtilisateur() { ID = Business.UtilisateurID, Nom = Business.UtilNom, Prenom = Business.UtilPrenom, OrganismeID = Business.OrganismeID, Profil=(long)Business.Profil.GetValueOrDefault() });
                }
                catch (Exception)
                {
                    UserDialogs.Instance.HideLoading();
                    UserDialogs.Instance.Toast("Erreur lors de l'enregistrement", UserDialogsExtensions.eToastType.Error);
                    return;
                }
                // On an API exception the catch above hides the loading dialog instead.
                UserDialogs.Instance.HideLoading();
                UserDialogs.Instance.Toast("Enregistrement effectué", UserDialogsExtensions.eToastType.Ok);
            }
            else
                UserDialogs.Instance.Toast("Champ obligatoire non rempli",UserDialogsExtensions.eToastType.Error);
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
            IsSignSelected = false;
            IsInformationsSelected = true;
        }

        public IMvxCommand SelectSignCommand
        {
            get
            {
                return new MvxCommand(SelectSign);
            }
        }

        private void SelectSign()
        {
            IsInformationsSelected = false;
            IsSignSelected = true;
        }

        /// <summary>
        /// Requires a saved user and a non-blank email, and shows an alert and stops otherwise; the
        /// email is sent only if the admin confirms.
        /// </summary>
        private void ActivationDeCompte()
        {
            if (Business.UtilisateurID == Guid.Empty)
            {
                UserDialogs.Instance.Alert("Veuillez d'abord enregistrer l'utilisateur courant.", "Activation de compte", "Ok");
                return;
            }
            
            if (string.IsNullOrWhiteSpace(Business.UtilEmail))
            {
                UserDialogs.Instance.Alert("Veuillez d'abord renseigner une adresse email.", "Activation de compte", "Ok");
                return;
            }

            UserDialogs.Instance.Confirm(new ConfirmConfig() { Message = "Envoyer un email d'initialition de mot de passe à l'adresse " + Business.UtilEmail+" ?", OnAction = async (result) => { if (result) { await Envoyer(); } } });
        }

        /// <summary>
        /// Posts the user's email to the API. The confirmation alert appears only when the server
        /// answers true; a false answer shows nothing.
        /// </summary>
        private async Task Envoyer()
        {
            CritereActivationCompte CritereActivation = new CritereActivationCompte() { Email = Business.UtilEmail };
            var r = await ApplicationViewModel.Instance.APIClient.PostAsync<CritereActivationCompte, bool>("/api/Utilisateur/EnvoyerParametresAcces", CritereActivation);
            if (r) UserDialogs.Instance.Alert("Un email a été envoyé à l'adresse " + Business.UtilEmail+".", "", "Ok");
        }
        
        /// <summary>
        /// Empty unless both the updater name and the update date are set. A Nullable date with no
        /// value gives an empty ToString, which is what the inner check relies on. The date is
        /// written day/month/year.
        /// </summary>
        public string DerniereMaj
        {
            get
            {
                if(!string.IsNullOrEmpty(Business.UtilMAJUtilisateur))
                {
                    if (!string.IsNullOrEmpty(Business.UtilDateMAJ.ToString()))
                    {
                        return "Dernière mise à jour le " + Business.UtilDateMAJ.Value.ToString("dd/MM/yyy")+" par "+Business.UtilMAJUtilisateur;
                    }
                }
                return "";
            }
        }
    }
}
