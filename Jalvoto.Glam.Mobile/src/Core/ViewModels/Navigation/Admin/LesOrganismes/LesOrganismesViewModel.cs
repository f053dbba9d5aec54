/*
 * Lists the organismes for the admin screen. On initialization or refresh it fetches every
 * Organisme from the API, wraps each visible one in a row view model and publishes the list along
 * with whether deletion is allowed. A supervisor sees all organismes, while any other user sees
 * only those whose ID matches the session's OrganismeID. A loading dialog is shown during the
 * fetch. The add command opens the detail screen with a blank Organisme.
 */
using Jalvoto.Glam.Mobile.Core.Attributes;
using Jalvoto.Glam.Mobile.Core.Exceptions;
using Jalvoto.Glam.Mobile.Core.Extension;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Jalvoto.Glam.Mobile.Core.Services.Implementations;
using Jalvoto.Glam.Models;
using MvvmCross.Commands;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesOrganismes
{
    [Navigation("Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesOrganismes.LesOrganismesView")]
    public class LesOrganismesViewModel : BaseViewModel<Organisme>
    {
        #region Methodes

        public override async Task Initialize()
        {
            await RefreshData();
        }

        public override async Task RefreshData()
        {
            await LoadOrganismes();
        }

        /// <summary>
        /// Retourne vrai si une suppression est possible (plus d'un organisme dans la liste)
        /// </summary>
        public bool PeutSupprimer
        {
            get
            {
                // For example, a non-supervisor filtered down to a single organisme gets a Count
                // of 1, so this is false; two or more rows make it true.
                return ListeOrganismes.Count > 1;
            }
        }

        /// <summary>
        /// Charger les organismes
        /// </summary>
        public async Task LoadOrganismes()
        {
            UserDialogsExtensions.ShowLoading("Chargement", null);
            List<Organisme> Organismes = await new ApiServiceImpl<Organisme>().ApiGetList();
            List<ElementListeOrganismeViewModel> listOrga = new List<ElementListeOrganismeViewModel>();

            // Only supervisors skip the filter on the session's OrganismeID.
            if (ApplicationViewModel.Instance.Session.IsSuperviseur)
                Organismes.ForEach(x => listOrga.Add(new ElementListeOrganismeViewModel(this, x)));
            else
                Organismes
                            .Where(x => x.OrganismeID == ApplicationViewModel.Instance.Session.OrganismeID)
                            .ToList()
                            .ForEach(x => listOrga.Add(new ElementListeOrganismeViewModel(this, x)));

            ListeOrganismes = listOrga;
            // PeutSupprimer is computed from ListeOrganismes, and the list setter only notifies
            // its own property, so bindings to PeutSupprimer are refreshed here by hand after the
            // list is replaced.
            await RaisePropertyChanged(nameof(PeutSupprimer));
            await UserDialogsExtensions.EndingLoading();
        }
        #endregion

        private List<ElementListeOrganismeViewModel> _ListeOrganismes;
        public List<ElementListeOrganismeViewModel> ListeOrganismes
        {
            get => _ListeOrganismes;
            set
            {
                // The check compares references, and each load builds a new list, so every reload
                // raises the change notification.
                if (_ListeOrganismes != value)
                    SetProperty(ref _ListeOrganismes, value);
            }
        }

        public IMvxCommand AjouterOrganismeCommand
        {
            get
            {
                return new MvxAsyncCommand(() => SafeExecuteAsync(async () =>
                {
                    await AjouterOrganisme();
                }, nameof(AjouterOrganismeCommand)));
            }
        }

        private async Task AjouterOrganisme()
        {
            // A fresh, empty Organisme is passed so the detail screen starts from a blank record.
            await ApplicationViewModel.Instance.Navigate<LesOrganismesDetailViewModel, Organisme>(new Organisme());
        }
    }
}
