/*
 * List screen of territories. Initialize creates the manager, runs the base initialization and
 * loads the list, and RefreshData repeats Initialize. Each territory is wrapped in a row view
 * model that keeps this screen as its parent, so a row can call LoadTerritoires again after a
 * delete. Adding opens the detail screen on a new territory preset with the session's organism.
 */
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.DTO;
using Jalvoto.Glam.Mobile.Core.Attributes;
using Jalvoto.Glam.Mobile.Core.Services.Manager.Implementations;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MvvmCross.Commands;
using static Jalvoto.Glam.Mobile.Core.ViewModels.Base.BaseViewModel;
using Jalvoto.Glam.Mobile.Core.Extension;
using Jalvoto.Glam.Mobile.Core.Services.Manager;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesTerritoires
{
    [Navigation("Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesTerritoires.LesTerritoiresView")]
    public class LesTerritoiresViewModel : BaseViewModel<Territoire>
    {
        private ITerritoireManager TerritoireManager;
        public override async Task Initialize()
        {

            // Created before LoadTerritoires, which uses it; each refresh replaces it with a new
            // instance.
            TerritoireManager = new ApiTerritoireManager();
            await base.Initialize();
            await LoadTerritoires();
        }
        public override async Task RefreshData()
        {
            await this.Initialize();
        }

        public async Task LoadTerritoires()
        {
            UserDialogsExtensions.ShowLoading("Chargement");
            try
            {
            var criteres = new CriteresTerritoire();

            var listTerritoires = new List<Territoire>();

            // Supervisors query with empty criteria, while other users are filtered by their
            // session organism; .Value throws InvalidOperationException when the session has none.
            if (ApplicationViewModel.Instance.Session.IsSuperviseur)
            {
                listTerritoires = await TerritoireManager.GetList(criteres);
            }
            else
            {
                criteres.OrganismeId = ApplicationViewModel.Instance.Session.OrganismeID.Value;
                listTerritoires = await TerritoireManager.GetList(criteres);
            }


            var listTerri = new List<ElementListeTerritoiresViewModel>();
            listTerritoires.ForEach(x =>
            {
                listTerri.Add(new ElementListeTerritoiresViewModel(this, x));
            });

            // The whole list is replaced rather than edited, so bindings get one change
            // notification carrying the new list.
            ListeTerritoires = listTerri;
            }
            finally
            {
            // EndingLoading runs even if GetList throws.
            await UserDialogsExtensions.EndingLoading();
            }

        }
        List<ElementListeTerritoiresViewModel> _ListeTerritoires;
        public List<ElementListeTerritoiresViewModel> ListeTerritoires
        {
            get => _ListeTerritoires;
            set => SetProperty(ref _ListeTerritoires, value);
        }
        public IMvxCommand AjouterTerritoireCommand
        {
            get
            {
                return new MvxAsyncCommand(()=> SafeExecuteAsync(
                    async () => await AjouterTerritoire(), "AjouterTerritoireCommand"));
            }
        }
        private async Task AjouterTerritoire()
        {
            // TerritoireID is left unset here, so the detail screen's save takes the creation path
            // when that ID is empty.
            await ApplicationViewModel.Instance.Navigate<LesTerritoiresDetailViewModel, Territoire>(new Territoire() { OrganismeId = ApplicationViewModel.Instance.Session.OrganismeID });

        }
    }
}
