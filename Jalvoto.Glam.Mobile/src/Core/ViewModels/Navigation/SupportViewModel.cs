/*
 * Backs the support screen, whose content is filled in only for a signed-in supervisor. Such a
 * user gets a list of target servers: three fixed entries, followed by one entry per adherent
 * fetched from the support API. Connecting to the selected server repoints the app's API client,
 * signs the user out, clears the cache date and returns to identification. Other commands open the
 * support page, open the FAQ in the browser, or clear the cache date so the next login reloads
 * data. AppSize shows the window size and is refreshed when the application is resized.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Jalvoto.Glam.Mobile.Core.Attributes;
using Jalvoto.Glam.Mobile.Core.Net;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Jalvoto.Glam.Models.DTO.Utilisateur;
using Jalvoto.Glam.Mobile.Core.Helpers;
using MvvmCross.Commands;

using Microsoft.Maui.Storage;
using Sentry;
using Microsoft.Maui.ApplicationModel;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation
{
    [Navigation("Jalvoto.Glam.Mobile.Forms.Pages.SupportView")]
    public class SupportViewModel : BaseViewModel<Identification>
    {
        #region Attributs
        /// <summary>
        /// Created on first read and reused afterwards; the second constructor argument is passed
        /// through as given.
        /// </summary>
        private ApiClient _apiclient;
        public ApiClient APIGlam0Client // Centralisation du client HTTP
        {
            get
            {
                if(_apiclient == null)
                {
                    _apiclient = new ApiClient("https://srv0.support-portal.example/", 120);
                }
                return _apiclient;
            }
        }
        private List<UtilsateurActifDto> utilSupport;
        #endregion

        #region Classe de La box
        public class SupportBox
        {
            public string Libelle { get; set; }
            public string Dns { get; set; }
            public string Version { get; set; }
            public string UtilEmail { get; set; } 
        }
        #endregion

        #region Propriété de la liste box
        private ObservableCollection<SupportBox> _liste_Type;
        public ObservableCollection<SupportBox> Liste_Type
        {
            get => _liste_Type;
            // Raises a change notification even when the same collection is assigned again.
            set
            {
                if (value != _liste_Type)
                {
                    _liste_Type = value;
                }
                RaisePropertyChanged(() => Liste_Type);
            }
        }
        #endregion

        #region Sélection
        private SupportBox Type_selec; 
        public SupportBox TypeSelected
        {
            get
            {
                return Type_selec;
            }
            set
            {
                if (Type_selec != value)
                {                                     
                    SetProperty(ref Type_selec, value, nameof(TypeSelected));
                }
            }
        }
       #endregion

        #region Menu visible
        /// <summary>
        /// The setter raises no change notification.
        /// </summary>
        private bool _supportVisible;
        public bool SupportVisible
        {
            get => _supportVisible;
            set
            {
                if (value != _supportVisible)
                {
                    _supportVisible = value;
                }
            }
        }
        #endregion

        public string AppDataDirectory => FileSystem.AppDataDirectory;

        public IMvxCommand NoteCommand
        {
            get
            {
                return new MvxAsyncCommand(() => SafeExecuteAsync(async () =>
                {
                    await ApplicationViewModel.Instance.OuvrirPageSupport();
                }));
            }
        }

        public IMvxCommand QuestionFrequenteCommand
        {
            get
            {
                return new MvxAsyncCommand(() => SafeExecuteAsync(async () =>
                {
                    await Launcher.TryOpenAsync("https://help.support-portal.example/faq.html");
                }));
            }
        }

        // Support ajouté en 1.2
        public IMvxCommand ViderLeCacheCommand
        {
            get
            {
                return new MvxAsyncCommand(() => SafeExecuteAsync(async () =>
                {
                    await ViderLeCache();
                }));
            }
        }

        public string AppSize => $"{DeviceHelper.Width} x {DeviceHelper.Height} px";

        public override void SizeApplicationChanged()
        {
            // Laissez le RaisePropertyChanged() d'abord
            RaisePropertyChanged(() => AppSize);

            // Puis laissez la classe mère notifier les éléments communs (BaseResponsiveUI)
            base.SizeApplicationChanged();
        }
        /// <summary>
        /// The list is created and the fixed entries are added before ArgSupport appends to it.
        /// ArgSupport is not awaited, so fetched servers appear after the constructor returns.
        /// </summary>
        public SupportViewModel()
        {
            if (ApplicationViewModel.Instance.UtilisateurConnecte && ApplicationViewModel.Instance.Session.IsSuperviseur)
            {        
                    Liste_Type = new ObservableCollection<SupportBox>();
                    SupportVisible = true;
                    // Ajoutez les options statiques que vous voulez..
                    Liste_Type.Add(new SupportBox { Libelle = "www.dev-server.example/", Dns = "http://www.dev-server.example/", Version = null, UtilEmail = "GlamLocal" });
                    Liste_Type.Add(new SupportBox { Libelle = "srv0.support-portal.example/", Dns = "https://srv0.support-portal.example/", Version = null, UtilEmail = "Glam0" });
                    Liste_Type.Add(new SupportBox { Libelle = "preprod.vendor-host.example/", Dns = "https://preprod.vendor-host.example/", Version = null, UtilEmail = "GlamProd" });
                ArgSupport();
            }
            else
            {
                SupportVisible = false;
            }
        }

        // Méthode Arg
        private async Task ArgSupport()
        {
            await SafeExecuteAsync(async () =>
            {
                string stockAdherent = "";
                utilSupport = new List<UtilsateurActifDto>();

                utilSupport = await APIGlam0Client.GetAsync<List<UtilsateurActifDto>>("/api/Utilisateur/ListUtilisateur/6tm");

                if (utilSupport != null)
                {
                    // Sans filtre Menu Déroulant
                    for (var c = 0; c < utilSupport.Count; c++)
                    {    //  Filtre pour éviter les doublons 
                        if (stockAdherent != utilSupport[c].Adherent)
                        {
                            Liste_Type.Add(new SupportBox { Libelle = "srv" + utilSupport[c].Adherent.ToLower() + ".support-portal.example", Dns = "https://srv" + utilSupport[c].Adherent.ToLower() + ".support-portal.example", Version = utilSupport[c].VersionApp, UtilEmail = utilSupport[c].UtilEmail });
                            stockAdherent = utilSupport[c].Adherent;
                        }
                    }
                   
                    await RaisePropertyChanged(() => Liste_Type);
                }
            });
        }

        /// <summary>
        /// Setting the cache date to null and saving the settings makes the next login reload its
        /// data. The user is then sent back to identification.
        /// </summary>
        private async Task ViderLeCache()
        {
            // 1) Forcer le rechargement au prochain login
            ApplicationViewModel.Instance.Settings.DateActualisationCache = null;
            ApplicationViewModel.Instance.SaveSettings();

            await ApplicationViewModel
                     .Instance
                     .NaviguerVersIdentification();
        }

        public IMvxCommand ConnexionSupp
        {
            get
            {
                return new MvxAsyncCommand(() => SafeExecuteAsync(async () =>
                {
                    await OnConnexionSupp();
                }));
            }
        }
        /// <summary>
        /// Does nothing without a selection. Otherwise it stores the chosen server address and
        /// points the API client at it. It then hides the sign-out button, marks the user as signed
        /// out and clears the cache date, so the new server's data is loaded at the next login.
        /// </summary>
        public async Task OnConnexionSupp()
        {
            // Vérification Utilisateur
            if (this.TypeSelected != null)
            {                                                   
                ApplicationViewModel.Instance.Dns = this.TypeSelected.Dns;
                ApplicationViewModel.Instance.APIClient.SetBaseUrl(Dns.Trim());
                ApplicationViewModel.Instance.SeDeconnecterEstVisible = false;
                // Clearing View model     
                ApplicationViewModel.Instance.UtilisateurConnecte = false;
                ApplicationViewModel.Instance.Settings.DateActualisationCache = null;
                ApplicationViewModel.Instance.SaveSettings();
                                    
                await ApplicationViewModel.Instance.NaviguerVersIdentification();
            }            
        }

    }
}
