/*
 * Drives the complaints list screen. A search loads every complaint from the API, wraps each in a
 * row view model and publishes the result as a new list. Another command shows or hides the
 * advanced search panel. The add command opens the detail page with a freshly built Reclamation,
 * which the detail's save creates when its ID is still Guid.Empty.
 */
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Mobile.Core.Attributes;
using Jalvoto.Glam.Mobile.Core.Extension;
using Jalvoto.Glam.Mobile.Core.Services.Implementations;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using MvvmCross.Commands;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using static Jalvoto.Glam.Mobile.Core.Extension.UserDialogsExtensions;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesReclamations
{
    [Navigation("Jalvoto.Glam.Mobile.Forms.Navigation.LesReclamations.LesReclamationsView")]
    public class LesReclamationsViewModel : BaseViewModel<Reclamation>
    {
        public async override Task Initialize()
        {
            await base.Initialize();
        }

        /// <summary>
        /// Shows the loading indicator before the API call and ends it after the list is published.
        /// An empty API result yields an empty list, not null.
        /// </summary>
        public Task LoadReclamations() => SafeExecuteAsync(async () =>
        {
            ShowLoading("Chargement");
            var l = await new ApiServiceImpl<Reclamation>().ApiGetList();
            List<ElementListeReclamationsViewModel> listUtil = new List<ElementListeReclamationsViewModel>();
            // Each row receives this view model as its parent, together with its own record.
            l.ForEach(x => listUtil.Add(new ElementListeReclamationsViewModel(this, x)));
            // A new list instance is assigned on every load. The setter's reference check
            // therefore always sees a change and raises the notification, even when the contents
            // are unchanged.
            ListeReclamations = listUtil;
            await EndingLoading();
        });

        List<ElementListeReclamationsViewModel> _ListeReclamations;

        public List<ElementListeReclamationsViewModel> ListeReclamations
        {
            get { return _ListeReclamations; }

            set
            {
                if (_ListeReclamations != value)
                {
                    SetProperty(ref _ListeReclamations, value);
                }
            }
        }
        #region Status
        #region IsRechercheAvanceeExpanded
        bool _IsRechercheAvanceeExpanded;
        public bool IsRechercheAvanceeExpanded
        {
            get { return _IsRechercheAvanceeExpanded; }
            set
            {
                if (_IsRechercheAvanceeExpanded != value)
                {
                    SetProperty(ref _IsRechercheAvanceeExpanded, value);
                }
            }
        }
        #endregion
        #endregion

        #region Commandes
        #region ClickSearchButtonCommand
        /// <summary>
        /// Initialize does not call LoadReclamations; this command runs it, so the list stays null
        /// until the first search.
        /// </summary>
        public IMvxCommand ClickSearchButtonCommand =>
           new MvxAsyncCommand(() => LoadReclamations());
        #endregion

        #region ToogleExpandRechercheAvancee
        public IMvxCommand ToogleExpandRechercheAvanceeCommand =>
            new MvxCommand(ToogleExpandRechercheAvancee);
        private void ToogleExpandRechercheAvancee()
        {
            // Flips the current state, so two calls in a row leave the panel as it was.
            IsRechercheAvanceeExpanded = !IsRechercheAvanceeExpanded;
        }
        #endregion

        #region AjouterReclamationCommand
        public IMvxCommand AjouterReclamationCommand =>
            new MvxAsyncCommand(AjouterReclamationAsync);
        Task AjouterReclamationAsync() => SafeExecuteAsync(async () =>
        {
            await ApplicationViewModel.Instance.Navigate<LesReclamationsDetailViewModel, Reclamation>(new Reclamation());
        });
        #endregion
        #endregion
    }
}
