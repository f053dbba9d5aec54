/*
 * Lists the users visible to the current session and opens the detail screen to add a new one.
 * Loading fetches organisations first, then users. Each user's Organisme is filled by matching its
 * OrganismeID against the loaded organisations, and the user is then wrapped in an
 * ElementListeUtilisateursViewModel that also receives this view model. Supervisors fetch users
 * through a separate endpoint.
 */
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Mobile.Core.Attributes;
using Jalvoto.Glam.Mobile.Core.Extension;
using Jalvoto.Glam.Mobile.Core.Services.Implementations;
using Jalvoto.Glam.Mobile.Core.Services.Manager;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using MvvmCross.Commands;
using System.Collections.Generic;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesUtilisateurs
{


    [Navigation("Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesUtilisateurs.LesUtilisateursView")]
    public class LesUtilisateursViewModel : BaseViewModel<Utilisateur>
    {
        #region atributs

        private List<ElementListeUtilisateursViewModel> _ListeUtilisateurs = null;
        private List<Organisme> _ListeOrganisme = null ; 

        #endregion atributs

        #region Initialisation

        public override async Task Initialize()
        {
            await base.Initialize();
            await RefreshData();
        }

        /// <summary>
        /// The order matters: LoadUtilisateurs reads ListeOrganisme, which LoadOrganismes fills.
        /// </summary>
        public override async Task RefreshData()
        {
            await LoadOrganismes();
            await LoadUtilisateurs();
        }
        public async Task LoadOrganismes()
        {
            ListeOrganisme = await new ApiServiceImpl<Organisme>().ApiGetList();
        }

        public async Task LoadUtilisateurs()
        {
            // The indicator is shown before the try block, and the finally block closes it.
            UserDialogsExtensions.ShowLoading("Chargement");
            try
            {
            List<Utilisateur> _liste = new List<Utilisateur>();
            // Supervisors call GetAsSuperviseur; other sessions call the base user URI.
            if (ApplicationViewModel.Instance.Session.IsSuperviseur )
                _liste = await ApplicationViewModel.Instance.APIClient.GetAsync<List<Utilisateur>>($"{ApplicationViewModel.URI_UTILISATEUR}GetAsSuperviseur");

            else _liste = await ApplicationViewModel.Instance.APIClient.GetAsync<List<Utilisateur>>($"{ApplicationViewModel.URI_UTILISATEUR}" );

            List<ElementListeUtilisateursViewModel> listUtil = new List<ElementListeUtilisateursViewModel>();
            _liste.ForEach(x =>
            {
                // A user whose OrganismeID matches no loaded organisation gets a null Organisme.
                x.Organisme = ListeOrganisme.Where(y => y.OrganismeID == x.OrganismeID).FirstOrDefault();
                listUtil.Add(new ElementListeUtilisateursViewModel(this, x));
            });
            // The whole list is replaced at once, so bindings are notified a single time per load.
            ListeUtilisateurs = listUtil;
            }
            finally
            {
            // The loading indicator is closed whether the loading succeeds or fails.
            await UserDialogsExtensions.EndingLoading();
            }
        }

        #endregion Initialisation

        #region Proprietes


        public List<ElementListeUtilisateursViewModel> ListeUtilisateurs { 
            get
            {
                return _ListeUtilisateurs;
            }
            set
            {
                if (_ListeUtilisateurs != value)
                    SetProperty(ref _ListeUtilisateurs, value);
            }
        }

        public List<Organisme> ListeOrganisme
        {
            get
            {
                return _ListeOrganisme;
            }
            set
            {
                if (_ListeOrganisme != value) {
                    SetProperty(ref _ListeOrganisme, value);
                }
            }
        }
        #endregion Proprietes

        #region Commande

        /// <summary>
        /// Each read returns a new command; the navigation runs inside SafeExecuteAsync, tagged
        /// with the command name.
        /// </summary>
        public IMvxCommand AjouterUtilisateurCommand => new MvxAsyncCommand(() => SafeExecuteAsync(async () => await AjouterUtilisateur(), "AjouterUtilisateurCommand"));

        private async Task AjouterUtilisateur()
        {
             // Opens the detail screen on a fresh Utilisateur. On save, the detail view model
             // creates the user through the API when its UtilisateurID is Guid.Empty and updates
             // it otherwise.
             await ApplicationViewModel.Instance.Navigate<LesUtilisateursDetailViewModel, Utilisateur>(new Utilisateur());
        }
        #endregion Commande
    }
}
