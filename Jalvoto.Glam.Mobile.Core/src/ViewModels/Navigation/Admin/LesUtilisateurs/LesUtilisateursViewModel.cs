/*
 * Lists the users visible to the admin and opens the detail screen for adding one. Initialize and
 * RefreshData load organisations first and users second, because each user's Organisme is looked
 * up in ListeOrganisme while the user rows are built. Supervisors fetch users from a separate
 * endpoint. Each user is wrapped in a row view model that gets this list as its parent.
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
using System.Linq;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesUtilisateurs
{
    [Attributes.Navigation("Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesUtilisateurs.LesUtilisateursView")]
    public class LesUtilisateursViewModel : BaseViewModel<Utilisateur>
    {
        public override async Task Initialize()
        {
            await base.Initialize();
            await RefreshData();
        }

        /// <summary>
        /// Order matters: LoadUtilisateurs reads ListeOrganisme, so it must be filled first.
        /// </summary>
        public override async Task RefreshData()
        {
            await LoadOrganismes();
            await LoadUtilisateurs();
        }

        private List<ElementListeUtilisateursViewModel> _ListeUtilisateurs;
        private List<Organisme> _ListeOrganisme;

        public async Task LoadOrganismes()
        {
            ListeOrganisme = await new ApiServiceImpl<Organisme>().ApiGetList();
        }

        public async Task LoadUtilisateurs()
        {
            List<ElementListeUtilisateursViewModel> listUtil;
            // The loading dialog covers the API call and the row building, and closes once
            // ListeUtilisateurs is assigned.
            using (UserDialogs.Instance.Loading("Chargement"))
            {
               

                List<Utilisateur> listUtils = new List<Utilisateur>();
                if (ApplicationViewModel.Instance.Session.IsSuperviseur)
                {
                    listUtils = await ApplicationViewModel.Instance.APIClient.GetAsync<List<Utilisateur>>("/api/Utilisateur/GetAsSuperviseur");
                }
                else
                {
                    listUtils = await ApplicationViewModel.Instance.APIClient.GetAsync<List<Utilisateur>>("/api/Utilisateur/");
                }

                listUtil = new List<ElementListeUtilisateursViewModel>();

                listUtils.ForEach(x =>
                {
                    // Attaches the organisation whose ID matches the user's OrganismeID, or null
                    // when none does.
                    x.Organisme = ListeOrganisme.Where(y => y.OrganismeID == x.OrganismeID)?.FirstOrDefault(); ;

                    listUtil.Add(new ElementListeUtilisateursViewModel(this, x));
                }
                );

                // A new list instance is assigned each time, so the setter's reference check
                // always passes and the view is notified.
                ListeUtilisateurs = listUtil;
            }
        }

        public List<ElementListeUtilisateursViewModel> ListeUtilisateurs
        {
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
                if (_ListeOrganisme != value)
                    SetProperty(ref _ListeOrganisme, value);
            }
        }

        public IMvxCommand AjouterUtilisateurCommand
        {
            get
            {
                return new MvxCommand(AjouterUtilisateur);
            }
        }

        private async void AjouterUtilisateur()
        {
            // A fresh Utilisateur is passed; the detail screen creates on save any user whose
            // UtilisateurID is Guid.Empty.
            await ApplicationViewModel.Instance.Navigate<LesUtilisateursDetailViewModel, Utilisateur>(new Utilisateur());
        }

        
    }
}
