/*
 * Shows the home screen's visit lists and an organisation memo that a writer can edit. The
 * constructor picks the data sources, then starts loading the visits and the memo without waiting
 * for either. LoadVisites reads extracted visits from the local store and in-progress visits from
 * the API, or from the local store in local mode, and groups both for display. Memo editing tracks
 * unsaved changes through IsMajEnCours. EstModifie exposes that flag, and the refresh, save and
 * cancel commands each reset it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Jalvoto.Glam.Mobile.Core.Attributes;
using Jalvoto.Glam.Mobile.Core.Services.Manager;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Jalvoto.Glam.Models.DTO;
using Jalvoto.Glam.Models.DTO.Organisme;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Mobile.Core.Helpers;
using Acr.UserDialogs;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Jalvoto.Glam.Models;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation
{
    [Navigation("Jalvoto.Glam.Mobile.Forms.Pages.AccueilView")]
    public class AccueilViewModel : BaseViewModel<Accueil>
    {
        #region Membres

        private readonly IContactManager ContactManager;
        private readonly IMeubleManager MeubleManager;
        private readonly IVisiteManager VisiteManager;
        /// <summary>
        /// Holds the API manager by default and is replaced by a local manager in local mode, so
        /// in-progress visits come from the server only when the app is online.
        /// </summary>
        private readonly IVisiteManager VisiteEnCoursManager;

        private readonly ApiOrganismeManager ApiOrganismeManager;

        private ObservableCollection<ElementListeGroupementVisitesViewModel> _ListeVisitesEnCours;
        private ObservableCollection<ElementListeGroupementVisitesViewModel> _ListeVisitesExtraites;

        private string _Memo = string.Empty;

        #endregion

        public AccueilViewModel() : base()
        {
            ApiOrganismeManager = new ApiOrganismeManager();
            ContactManager = new LocalContactManager();
            MeubleManager = new LocalMeubleManager();
            VisiteManager = new LocalVisiteManager();
            VisiteEnCoursManager = new ApiVisiteManager();
            
            if (ApplicationViewModel.Instance.IsLocal)
            {
                VisiteEnCoursManager = new LocalVisiteManager();
            }

            RafraichirMemo = new MvxCommand(async () => { await this.OnRafraichirMemo(); });

            // Neither call is awaited, so the constructor returns before the lists and the memo
            // are filled; the bound properties are populated later through change notifications.
            this.LoadVisites();
            this.OnRafraichirMemo();
        }

        #region Méthodes privées

        public async void LoadVisites()
        {
            var visitesExtraites = new List<VisiteListDTO>();
            var visitesEnCours = new List<VisiteListDTO>();

            try
            {

            using (var chargement = UserDialogs.Instance.Loading("Chargement des visites ..."))
            {
                chargement.Show();

                var criteres = new CriteresVisite
                {
                    NouvellesGrilles = true,
                    CritereEtat = 2,
                    CritereTechnicien = ApplicationViewModel.Instance.Session.User.UtilisateurID.ToString(),
                    OrganismeID = ApplicationViewModel.Instance.CurrentOrganismeID
                };

                visitesExtraites = await VisiteManager.Rechercher(criteres);
                // Both searches use the same criteria, but the in-progress results are also
                // filtered to the logged-in user's UtilisateurID.
                visitesEnCours = (await VisiteEnCoursManager.Rechercher(criteres)).Where(x => x.UtilisateurID == ApplicationViewModel.Instance.Session.User.UtilisateurID).ToList();
            }

            using (var miseEnViewModel = UserDialogs.Instance.Loading("Mise en ViewModel des visites ..."))
            {
                miseEnViewModel.Show();
                // Each list is replaced by a new collection rather than filled in place, so the
                // setter raises one change notification for the whole list.
                ListeVisitesEnCours = new ObservableCollection<ElementListeGroupementVisitesViewModel>(ListeVisiteHelper.RegrouperVisites(this, visitesEnCours, MeubleManager, VisiteManager));
                ListeVisitesExtraites = new ObservableCollection<ElementListeGroupementVisitesViewModel>(ListeVisiteHelper.RegrouperVisites(this, visitesExtraites, MeubleManager, VisiteManager));
            }
            }
            catch (Exception ex)
            {
                // An exception is shown as a toast and not rethrown; a list whose assignment was
                // not reached keeps its previous contents.
                UserDialogs.Instance.Toast(new ToastConfig($"Erreur lors du chargement des visites : {ex.Message}"));
            }
        }
        #endregion

        #region Overrides


        public override void OnVisitesChanged()
        {
            // Any change to the visits triggers a full reload of both lists from their managers.
            this.LoadVisites();
        }

        public override Task<bool> SaveBusiness()
        {
            return base.SaveBusiness();
        }

        #endregion

        #region Propriétés

        public ObservableCollection<ElementListeGroupementVisitesViewModel> ListeVisitesEnCours
        {
            get
            {
                return _ListeVisitesEnCours;
            }
            set
            {
                if (_ListeVisitesEnCours != value)
                {
                    SetProperty(ref _ListeVisitesEnCours, value);
                }
            }
        }

        public ObservableCollection<ElementListeGroupementVisitesViewModel> ListeVisitesExtraites
        {
            get
            {
                return _ListeVisitesExtraites;
            }
            set
            {
                if (_ListeVisitesExtraites != value)
                {
                    SetProperty(ref _ListeVisitesExtraites, value);
                }
            }
        }

        public bool IsNotLocal
        {
            get
            {
                return !(ApplicationViewModel.Instance.IsLocal);
            }
        }

        public bool EstModifie
        {
            get
            {
                return this.IsMajEnCours;
            }
        }

        public string Memo
        {
            get
            {
                return _Memo;
            }
            set
            {
                // The new text is compared after CRLF and lone CR are turned into LF, so text that
                // differs only in line endings does not mark the memo as changed; for example
                // "a\r\nb\rc" is stored as "a\nb\nc".
                if (_Memo != value?.Replace("\r\n", "\n").Replace("\r", "\n"))
                {
                    _Memo = value?.Replace("\r\n", "\n").Replace("\r", "\n");
                    this.IsMajEnCours = true;
                    RaisePropertyChanged(() => this.Memo);
                    RaisePropertyChanged(() => this.EstModifie);
                }
            }
        }

        /// <summary>
        /// Keeps the last memo read from or written to the server, and is used by the cancel
        /// command to restore the text.
        /// </summary>
        public string MemoBase { get; set; }

        #endregion

        #region Commandes

        /// <summary>
        /// Commande RafraichirMemo
        /// </summary>
        public IMvxCommand RafraichirMemo { get; set; }

        /// <summary>
        /// Ecran - Click button RafraichirMemo
        /// </summary>
        private async Task OnRafraichirMemo()
        {
            // The guard runs first because Session.OrganismeID.Value throws on a null organisation
            // ID.
            if (!this.CheckOrganisme())
            {
                return;
            }

            var criteresMemo = new CriteresMemo();

            criteresMemo.OrganismeId = ApplicationViewModel.Instance.Session.OrganismeID.Value;

            var Memo = await this.ApiOrganismeManager.LireMemo(criteresMemo);
            
            this.IsMajEnCours = false;
            // MemoBase keeps the server text as received, while _Memo gets the normalised copy.
            MemoBase = Memo?.OrgaMemo;
            // The backing field is set directly, bypassing the setter, so loading the server text
            // does not set IsMajEnCours back to true.
            _Memo = Memo?.OrgaMemo?.Replace("\r\n", "\n").Replace("\r", "\n");
            RaisePropertyChanged(() => this.Memo);
            RaisePropertyChanged(() => this.EstModifie);
        }

        /// <summary>
        /// Commande MemoEnregistrer
        /// </summary>
        public IMvxCommand MemoEnregistrer
        {
            get
            {
                // A new command instance is created on each read of the property.
                return new MvxCommand(async () => { await this.OnEnregistrerMemo(); });
            }
        }

        /// <summary>
        /// Ecran - Click button MemoEnregistrer  
        /// </summary>
        private async Task OnEnregistrerMemo()
        {
            if (!this.CheckOrganisme())
            {
                return;
            }

            var criteresMemo = new CriteresMemo();

            criteresMemo.OrganismeId = ApplicationViewModel.Instance.Session.OrganismeID.Value;
            criteresMemo.Memo = this.Memo;

            await this.ApiOrganismeManager.EcrireMemo(criteresMemo);
            // MemoBase takes the normalised text just sent, so a later cancel restores what was
            // saved.
            this.MemoBase = this.Memo;
            this.IsMajEnCours = false;
            UserDialogs.Instance.Toast(new ToastConfig("Mémo enregistré avec succès."));

            RaisePropertyChanged(() => this.EstModifie);
        }

        public IMvxCommand AnnulerMemo
        {
            get
            {
                return new MvxCommand(() => { this.OnAnnulerMemo(); });
            }
        }

        private void OnAnnulerMemo()
        {
            // Assigning through the setter sets IsMajEnCours to true when the text differs, so it
            // must be cleared afterwards, as the next line does.
            this.Memo = this.MemoBase;
            this.IsMajEnCours = false;
            RaisePropertyChanged(() => this.EstModifie);
        }

        #endregion

        #region Champs calculés

        public bool EstModifiable
        {
            get
            {
                // Only a writer working online may edit the memo.
                return ApplicationViewModel.Instance.EstRedacteur && !ApplicationViewModel.Instance.IsLocal;
            }
        }

        private bool CheckOrganisme()
        {
            if (!ApplicationViewModel.Instance.Session.OrganismeID.HasValue)
            {
                UserDialogs.Instance.Toast(new ToastConfig($"L'utilisateur '{ApplicationViewModel.Instance.Session.User.UtilNom}' n'est pas rattaché à un organisme"));
                return false;
            }

            return true;
        }

        public IMvxCommand SynchroniserTout
        {
            get
            {
                return new MvxCommand(async () => { await this.OnSynchroniserTout(); });
            }                
        }

        public async Task OnSynchroniserTout()
        {
            // Confirm does not wait for the answer, so this method finishes at once and the
            // synchronisation runs in the callback.
            UserDialogs.Instance.Confirm(new ConfirmConfig() { Message = "Confirmez-vous la mise à jour de glam pour toutes les visites", OnAction = async Reponse =>
            {
                if (Reponse)
                {
                    ApplicationViewModel.Instance.BusyContent = "Synchronisation";

                    // Only local visits with no reference visit, either null or Guid.Empty, are
                    // synchronised.
                    var visites = (await VisiteManager.Rechercher(new CriteresVisite())).Where(x => x.VisiteReferenceID == null || x.VisiteReferenceID == Guid.Empty);

                    foreach (var visite in visites)
                    {
                        // Visits are synchronised one after another, each by its provisional ID.
                        await SynchronisationHelper.InitialiserEtSynchroniser(eTypeSynchro.VisiteEnCours, visite.VisiteIDProvisoire);
                    }

                    this.LoadVisites();

                    ApplicationViewModel.Instance.BusyContent = null;
                }

            } });
        }
        #endregion
    }
}
