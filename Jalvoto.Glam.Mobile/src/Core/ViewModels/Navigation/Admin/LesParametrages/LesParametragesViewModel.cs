/*
 * Loads every Dictionnaire entry from the API, sorts the entries by DictNumeroOrdre and exposes
 * them as row view models that point back here. Loading runs on initialisation and again from the
 * search command, and each run replaces the whole list. The add command opens the detail page with
 * a blank entry.
 */
using MvvmCross.Commands;
using Mopups.Services;
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Mobile.Core.Attributes;
using Jalvoto.Glam.Mobile.Core.Extension;
using Jalvoto.Glam.Mobile.Core.Services.Implementations;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesOrganismes;
using System.Threading.Tasks;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesParametrages
{
    [Navigation("Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesParametrages.LesParametragesView")]
    public class LesParametragesViewModel : BaseViewModel<Dictionnaire>
    {
        #region Overriden Methods
        public override async Task Initialize()
        {
            await base.Initialize();
            await this.LoadLesParametrages();
        }
        #endregion

        #region Methodes

        public async Task LoadLesParametrages()
        {
            // The indicator is closed in the finally block, so it comes down even when the API
            // call or the sort throws.
            UserDialogsExtensions.ShowLoading("Enregistrement");

            try
            {
            // OrderBy on the nullable number places entries with no number first: numbers null, 3,
            // 1 come out as null, 1, 3.
            var listParametrages = (await new ApiServiceImpl<Dictionnaire>().ApiGetList()).OrderBy(x => x.DictNumeroOrdre).ToList();
            List<ElementListeLesParametragesViewModel> listViewModel = new List<ElementListeLesParametragesViewModel>();
            listParametrages.ForEach(x => { listViewModel.Add(new ElementListeLesParametragesViewModel(this, x)); });
            // A new list instance is assigned on each load, so the reference check in the setter
            // passes and the view is notified to rebind.
            this.ListeLesParametrages = listViewModel;
            }
            finally
            {
                await UserDialogsExtensions.EndingLoading();
            }
        }
        private List<ElementListeLesParametragesViewModel> _ListeLesParametrages;
        /// <summary>
        /// Representation from the db
        /// </summary>
        public List<ElementListeLesParametragesViewModel> ListeLesParametrages
        {
            get { return this._ListeLesParametrages; }
            set
            {
                if (this._ListeLesParametrages != value)
                {
                    SetProperty(ref this._ListeLesParametrages, value, nameof(ListeLesParametrages));
                }
            }
        }
        #endregion

        #region Commands
        public IMvxCommand ClickSearchButtonCommand
        {
            get
            {
                return new MvxAsyncCommand(() => SafeExecuteAsync(LoadLesParametrages, "ClickSearchButtonCommand"));
            }
        }

        public IMvxCommand AjouterParametrageCommand
        {
            get
            {
                return new MvxAsyncCommand(() => SafeExecuteAsync(AjouterParametrage, "AjouterParametrageCommand"));
            }
        }
        /// <summary>
        /// Fonction pour ajouter les parametrages
        /// </summary>
        async Task AjouterParametrage()
        {
            // The blank Dictionnaire becomes the detail page's entry, and nothing is added to this
            // list until it is reloaded.
            await ApplicationViewModel.Instance.Navigate<LesParametragesDetailViewModel, Dictionnaire>(new Dictionnaire() { });
        }
        #endregion

    }
}
