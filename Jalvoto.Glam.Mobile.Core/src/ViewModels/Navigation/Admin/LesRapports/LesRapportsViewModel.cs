/*
 * Lists the reports for the admin screen: Initialize fetches the Rapport list from the API and
 * wraps each report in a row view model that receives this list view model as its parent. The add
 * command opens the detail screen on a new, empty report, and the list is refreshed by calling
 * LoadRapports again.
 */
using MvvmCross.Commands;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Jalvoto.Glam.Mobile.Core.Services.Implementations;
using Jalvoto.Glam.Mobile.Core.Attributes;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Jalvoto.Glam.Models;
using Acr.UserDialogs;
using Omu.ValueInjecter;
using Jalvoto.Glam.Mobile.Core.Extension;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesRapports
{
    [Navigation("Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesRapports.LesRapportsView")]
    public class LesRapportsViewModel : BaseViewModel<Rapport>
    {
        private	List<ElementListeRapportsViewModel>	_ListeRapports;
        private List<Organisme> _ListeOrganisme;

       

        public override async Task Initialize()
        {
            await base.Initialize();

            await LoadRapports();
        }

        public async Task LoadRapports()
        {
            // The loading dialog closes when the using block ends, even if the API call throws.
            using (UserDialogs.Instance.Loading("Chargement"))
            {
                var ws = new ApiServiceImpl<Rapport>();

                var reponseListeRapports = await ws.ApiGetList();

                // The new row list is built separately and assigned once, so the view gets one
                // change notification per load instead of one per row.
                var listUtil = new List<ElementListeRapportsViewModel>();

                 reponseListeRapports.ForEach(x => listUtil.Add(new ElementListeRapportsViewModel(this, x)));

                this.ListeRapports = listUtil;                
            }            
        }

       
        public List<ElementListeRapportsViewModel> ListeRapports
        {
            get { return _ListeRapports; }

            set
            {
                // Each load produces a new list instance, which always differs by reference, so
                // every reload notifies the view even when the contents are unchanged.
                if (_ListeRapports != value)
                {
                    SetProperty(ref _ListeRapports, value);
                }
            }
        }
        public List<Organisme> ListeOrganisme
        {
            get { return _ListeOrganisme; }

            set
            {
                if (_ListeOrganisme != value)
                {
                    SetProperty(ref _ListeOrganisme, value);
                }
            }
        }

        public IMvxCommand AjouterRapportCommand
        {
            get { return new MvxCommand(AjouterRapport); }
        }

        private async void AjouterRapport()
        {
            // A new Rapport is passed, giving the detail screen an empty report to fill in.
            await ApplicationViewModel.Instance.Navigate<LesRapportsDetailViewModel, Rapport>(new Rapport());
        }


        public IMvxCommand SupprimerRapportCommand
        {
            get { return new MvxCommand(SupprimerRapport); }
        }

        private async void SupprimerRapport()
        {

        }
    }
}
