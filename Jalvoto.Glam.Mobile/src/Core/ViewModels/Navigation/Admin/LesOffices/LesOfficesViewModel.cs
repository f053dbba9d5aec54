/*
 * Lists office contacts obtained from ApiContactManager.GetOTs as row view models for an admin
 * screen. Loading runs on Initialize and on RefreshData. A supervisor sees every office, while
 * other users see only those of their session's organisme, each wrapped in
 * ElementListeOfficeViewModel with this view model as parent. The add command opens
 * LesOfficesDetailViewModel with a new empty Contact.
 */
using Jalvoto.Glam.Mobile.Core.Attributes;
using Jalvoto.Glam.Mobile.Core.Extension;
using Jalvoto.Glam.Mobile.Core.Services.Manager;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Jalvoto.Glam.Models;
using MvvmCross.Commands;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesOffices
{
    [Navigation("Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesOffices.LesOfficesView")]
    public class LesOfficesViewModel : BaseViewModel<Contact>
    {
        private readonly ApiContactManager _ApiContactManager;
        private List<ElementListeOfficeViewModel> _ListeOffices;

        public LesOfficesViewModel()
        {
            _ApiContactManager = new ApiContactManager();
        }

        public override async Task Initialize()
        {
            await base.Initialize();
            // Charger les offices à l’initialisation
            await LoadOffices();
        }

        public override async Task RefreshData()
        {
            await LoadOffices();
        }

        public async Task LoadOffices()
        {
            UserDialogsExtensions.ShowLoading("Chargement");
            try
            {
                //la liste des offices
                var offices = await _ApiContactManager.GetOTs();

                // Non-supervisors need a session OrganismeID; its .Value throws
                // InvalidOperationException when it is null.
                if (!ApplicationViewModel.Instance.Session.IsSuperviseur)
                    offices = offices.Where(x => x.OrganismeID == ApplicationViewModel.Instance.Session.OrganismeID.Value).ToList();

                List<ElementListeOfficeViewModel> OfficeVue = [];
                offices.ForEach(x =>
                {
                    OfficeVue.Add(new ElementListeOfficeViewModel(this, x));
                });
                // The whole list is replaced in one assignment so bound views get a single change
                // notice; List itself raises none for in-place edits.
                ListeOffices = OfficeVue;
            }
            finally
            {
                // Runs even when the fetch or filter throws, so the loading dialog is always
                // closed.
                await UserDialogsExtensions.EndingLoading();
            }
        }

        public List<ElementListeOfficeViewModel> ListeOffices
        {
            get => _ListeOffices;
            set
            {
                if (_ListeOffices != value)
                {
                    SetProperty(ref _ListeOffices, value);
                }
            }
        }

        public IMvxCommand AjouterOfficeCommand => new MvxAsyncCommand(() => SafeExecuteAsync(async () =>
        {
            await AjouterOffice();
        }, nameof(AjouterOfficeCommand)));
        private async Task AjouterOffice()
        {
            await ApplicationViewModel.Instance.Navigate<LesOfficesDetailViewModel, Contact>(new Contact());
        }

    }
}
