/*
 * Lists reports for the admin screen. Initialize fetches every Rapport through ApiServiceImpl and
 * wraps each one in an ElementListeRapportsViewModel that keeps a reference back to this view
 * model. The add command opens the detail screen with a new, empty Rapport.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Mobile.Core.Attributes;
using Jalvoto.Glam.Mobile.Core.Extension;
using Jalvoto.Glam.Mobile.Core.Services.Implementations;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using MvvmCross.Commands;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesRapports
{
	[Navigation("Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesRapports.LesRapportsView")]

	public class LesRapportsViewModel : BaseViewModel<Rapport>
	{
		private List<ElementListeRapportsViewModel> _ListeRapports;

		private List<Organisme> _ListeOrganisme;

		public override async Task Initialize()
		{
			await base.Initialize();


            // Loading waits for base.Initialize, so the base setup is done before the API call.
            await LoadRapports();
		}

		/// <summary>
		/// Builds a fresh list and assigns it in one step, so the bound list changes once rather
		/// than per item. If the API call throws, the loading indicator is still hidden, since
		/// EndingLoading always runs.
		/// </summary>
		public async Task LoadRapports()
		{
			UserDialogsExtensions.ShowLoading("Chargement");
			try
			{
			List<ElementListeRapportsViewModel> listUtil = new List<ElementListeRapportsViewModel>();
			List<Rapport> listRapports = await new ApiServiceImpl<Rapport>().ApiGetList();
			listRapports.ForEach(x =>
			{
				listUtil.Add(new ElementListeRapportsViewModel(this, x));
			});
			ListeRapports = listUtil;
			}
			finally
			{
				await UserDialogsExtensions.EndingLoading();
			}
		}


        public List<ElementListeRapportsViewModel> ListeRapports
        {
			get
			{
				return _ListeRapports;
			}
			set
			{
				// Lists are compared by reference, so reassigning the same list instance raises no
				// notification and does not refresh the view.
				if (_ListeRapports != value)
				{
					SetProperty(ref _ListeRapports, value, "ListeRapports");
				}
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
				{
					SetProperty(ref _ListeOrganisme, value, "ListeOrganisme");
				}
			}
		}

        public IMvxCommand AjouterRapportCommand
		{
			get
			{
				// A new command is built on every get, and SafeExecuteAsync receives the command
				// name as its second argument.
				return new MvxAsyncCommand(async delegate
				{
					await SafeExecuteAsync(async delegate
					{
						await AjouterRapport();
					}, "AjouterRapportCommand");
				});
			}
		}


		private async Task AjouterRapport()
		{
			// A default-constructed Rapport is passed, so the detail screen starts from a blank
			// report.
			await  ApplicationViewModel.Instance.Navigate<LesRapportsDetailViewModel, Rapport>(new Rapport());
		}


		public IMvxCommand SupprimerRapportCommand
		{
			get
			{
				return new MvxAsyncCommand(async delegate
				{
					await SafeExecuteAsync(async delegate
					{
						await SupprimerRapport();
					}, "SupprimerRapportCommand");
				});
			}
		}

        private async Task SupprimerRapport()
        {
        }
    }
}
