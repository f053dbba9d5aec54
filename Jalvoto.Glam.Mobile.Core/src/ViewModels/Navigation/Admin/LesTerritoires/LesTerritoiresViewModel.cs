/*
 * Lists the territories visible to the current user and opens the detail screen to add one.
 * Initialize creates the manager, runs the base initialization, then loads the list; RefreshData
 * simply repeats Initialize. LoadTerritoires asks the manager for territories and, for
 * non-supervisors, restricts the query to the session's organism. It wraps each result in a row
 * view model that keeps a reference to this list, then replaces ListeTerritoires in one assignment
 * so bindings refresh once.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Jalvoto.Glam.Mobile.Core.Attributes;
using Jalvoto.Glam.Mobile.Core.Services.Manager;
using Jalvoto.Glam.Mobile.Core.Services.Manager.Implementations;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Menu.LesSites;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Menu.PointDeVente;
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.DTO;
using Acr.UserDialogs;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesTerritoires
{
    [Navigation("Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesTerritoires.LesTerritoiresView")]
    public class LesTerritoiresViewModel: BaseViewModel<Models.Territoire>
    {
        private ITerritoireManager TerritoireManager ;
        public async override Task Initialize()
        {
            // Recreated on every Initialize, so a refresh also gets a new manager.
            TerritoireManager = new ApiTerritoireManager();
            await base.Initialize();
            await LoadTerritoires();
        }

        public async override Task RefreshData()
        {
            await Initialize();
        }
        
        public async Task LoadTerritoires()
        {
            using (var _ = UserDialogs.Instance.Loading("Chargement"))
            {
                var listeTerri = new List<Models.Territoire>();
                CriteresTerritoire criteres = new CriteresTerritoire();
                if (ApplicationViewModel.Instance.Session.IsSuperviseur)
                {
                   listeTerri = await TerritoireManager.GetList(criteres);
                }
                else
                {
                    // Non-supervisors only see territories of their own organism; .Value requires
                    // the session to carry an organism id.
                    criteres.OrganismeId = ApplicationViewModel.Instance.Session.OrganismeID.Value;
                   listeTerri = await TerritoireManager.GetList(criteres);
                }
                
                List<ElementListeTerritoiresViewModel> ListeTerritoire =  new List<ElementListeTerritoiresViewModel>();
                listeTerri.ForEach((x) =>
                {
                    ListeTerritoire.Add(new ElementListeTerritoiresViewModel(this, x));
                });
                // A new list instance is assigned, so SetProperty raises the change notification
                // the view binds to.
                ListeTerritoires = ListeTerritoire;
            }
            
        }

        private List<ElementListeTerritoiresViewModel> _ListeTerritoires;
        public List<ElementListeTerritoiresViewModel> ListeTerritoires
        {
            get => _ListeTerritoires;
            set
            {
                if (_ListeTerritoires == value) return;
                SetProperty(ref _ListeTerritoires, value);
            }
        }
        
        
        
        public IMvxCommand AjouterTerritoireCommand => new MvxCommand(AjouterTerritoire);

        private async void AjouterTerritoire()
        {
            // The new territory is pre-filled with the session's organism, so for a non-supervisor
            // the detail screen opens with their only organism already matched.
            await ApplicationViewModel.Instance.Navigate<LesTerritoiresDetailViewModel, Models.Territoire>(new Territoire()
            {
                OrganismeId = ApplicationViewModel.Instance.Session.OrganismeID
            });
        }
    }
}
