/*
 * Loads every Dictionnaire entry from the API, orders them by DictNumeroOrdre and wraps each in an
 * ElementListeLesParametragesViewModel that receives this view model as its parent. Initialize
 * runs the load after base initialization. The search command repeats the same full load, and the
 * add command opens LesParametragesDetailViewModel with a new empty Dictionnaire.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Jalvoto.Glam.Mobile.Core.Orchestrators.Home;
using Jalvoto.Glam.Mobile.Core.Services.Implementations;
using Jalvoto.Glam.Mobile.Core.Services.Interfaces;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Jalvoto.Glam.Mobile.Core.YaacaDataModelSync;
using Jalvoto.Glam.Moteur.Randevous;
using Jalvoto.Glam.Mobile.Core.Interface.App.Storage;
using MvvmCross.Commands;
using MvvmCross;
using Acr.UserDialogs;
using System.Linq.Expressions;
using Jalvoto.Glam.Enumerations;
using Jalvoto.Glam.Mobile.Core.Attributes;
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Mobile.Core.Extension;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesParametrages
{
	[Navigation("Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesParametrages.LesParametragesView")]
	public class LesParametragesViewModel : BaseViewModel<Dictionnaire>
	{
		#region Initiale

		List<ElementListeLesParametragesViewModel> _ListeLesParametrages;

		public override async Task Initialize()
		{
			await base.Initialize();
			await LoadLesParametrages();
		}

		public async Task LoadLesParametrages()
		{
			using (var w = UserDialogs.Instance.Loading("Chargement"))
			{
				// OrderBy is stable, so entries sharing a DictNumeroOrdre keep the order the API
				// returned them in.
				List<Dictionnaire> q = (await new ApiServiceImpl<Dictionnaire>().ApiGetList()).OrderBy(x => { return x.DictNumeroOrdre; }).ToList();
				var listParametrages = new List<ElementListeLesParametragesViewModel>();
				q.ForEach(x => listParametrages.Add(new ElementListeLesParametragesViewModel(this, x)));
				// The list is built completely before assignment, so bindings see one replacement
				// of the whole list rather than incremental additions.
				ListeLesParametrages = listParametrages;
			}
		}

		#endregion

		public List<ElementListeLesParametragesViewModel> ListeLesParametrages
		{
			get { return _ListeLesParametrages; }
			set
			{
				if (_ListeLesParametrages != value)
				{
					SetProperty(ref _ListeLesParametrages, value);
				}
			}
		}

		#region Commandes

		public IMvxCommand ClickSearchButtonCommand
		{
			get { return new MvxCommand(ClickSearchButton); }
		}

		private void ClickSearchButton()
		{
			// The returned task is not awaited, so the command returns before the list is
			// refreshed.
			LoadLesParametrages();
		}

		public IMvxCommand AjouterParametrageCommand
		{
			get { return new MvxCommand(AjouterParametrage); }
		}

		private async void AjouterParametrage()
		{
			await ApplicationViewModel.Instance.Navigate<LesParametragesDetailViewModel, Dictionnaire>(new Dictionnaire());
		}
		#endregion
	}
}
