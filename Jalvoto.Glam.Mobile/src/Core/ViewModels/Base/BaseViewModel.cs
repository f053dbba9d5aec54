/*
 * Supplies shared behaviour for MvvmCross view models: a generic base that receives its navigation
 * parameter into Business, and a plain base that only offers the guarded async runner.
 * SafeExecuteAsync runs view-model work so that any exception goes to GlobalExceptionHandler, and
 * it always clears the busy content and loading indicator afterwards. The generic base also keeps
 * an unsaved-changes flag, builds tab and button collections for the view, and marks the matching
 * navigation entry as selected on Initialize. Version, Dns, IsLocal and navigation are read from
 * the ApplicationViewModel.Instance singleton.
 */
using Jalvoto.Glam.Mobile.Core.Extension;
using Jalvoto.Glam.Mobile.Helpers;
using Microsoft.Maui.Devices;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Sentry;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.Net;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;



namespace Jalvoto.Glam.Mobile.Core.ViewModels.Base
{
    /// <summary>
    ///   Pour les common des <T>ViewModel avec un generic
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class BaseViewModel<T> : MvxViewModel<T>,IBaseViewModel
    {
        public BaseViewModel()
        {
            // Null-conditional, so nothing happens when the application view model or its
            // navigation model does not exist yet.
            ApplicationViewModel.Instance?.BaseNavigationViewModel?.RefreshFilAriane();
        }

        #region Utils exceptions
        /// <summary>
        /// The exception is reported with "TypeName.caller" as context and then swallowed, so
        /// awaiting callers never see the failure; caller is filled in by the compiler with the
        /// calling member's name.
        /// </summary>
        protected async Task SafeExecuteAsync(Func<Task> action, [CallerMemberName] string? caller = null)
        {
            try
            {
                await action();
            }
            catch (Exception ex)
            {
                GlobalExceptionHandler.HandleException(ex,$"{this.GetType().Name}.{caller}");
            }
            finally
            {
                // The finally block runs on success as well as on failure, so every guarded call
                // ends any busy display.
                if (ApplicationViewModel.Instance?.BusyContent != null)
                {
                    ApplicationViewModel.Instance.BusyContent = null;
                }
                await Extension.UserDialogsExtensions.EndingLoading();
            }
        }
        #endregion

        #region Utils MAJ indicator

        public Task RaisePropertyChangedWithTrace<T1>(Expression<Func<T1>> property)
        {
            // Setting the flag before raising marks the edit as waiting to be saved; plain
            // RaisePropertyChanged does not touch IsMajEnCours.
            IsMajEnCours = true;

            return base.RaisePropertyChanged(property);
        }


        /// <summary>
        /// Explicit interface implementation, so it can only be reached through an IBaseViewModel
        /// reference.
        /// </summary>
        bool IBaseViewModel.IsMaj()
        {
            return IsMajEnCours;
        }

        /// <summary>
        /// Réinitialiser l'état de modification
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public Task UpdateIsMaj(bool value)
        {
            // Returns an already completed task, so callers can await it like the other async
            // members.
            IsMajEnCours = value;
            return Task.CompletedTask;
        }

        #endregion

        /// <summary>
        /// Permet de mettre à jour la liste en fonction de la sélection de l'utilisateur
        /// </summary>
        /// <returns></returns>
        public virtual async Task RefreshData()
        {
            //rien par défaut, à surcharger dans les pages qui souhaite appliquer un comportement
        }

        #region Utils
        private bool _IsMajEncours;
        public bool IsMajEnCours
        {
            get { return _IsMajEncours; }
            set
            {
                // The guard avoids redundant notifications; MajEnCours is raised as well because
                // its text is derived from this flag.
                if (_IsMajEncours != value)
                {
                    _IsMajEncours = value;
                    RaisePropertyChanged(() => MajEnCours);
                    RaisePropertyChanged(() => IsMajEnCours);

                }
            }
        }
        public string MajEnCours
        {
            get
            {
                // For example, true gives "En attente d'enregistrement" and false gives an empty
                // string.
                if (IsMajEnCours)
                    return "En attente d'enregistrement";
                return "";
            }
        }
        /// <summary>
        /// Unlike the constructor, these reads are not null-conditional, so
        /// ApplicationViewModel.Instance must exist whenever they are bound.
        /// </summary>
        public string ApplicationVersion
        {
            get
            { return ApplicationViewModel.Instance.Version; }
        }
        public string Dns
        {
            get
            { return ApplicationViewModel.Instance.Dns; }
        }
        public bool IsLocal
        {
            get
            { return ApplicationViewModel.Instance.IsLocal; }
            set
            {
                // Writes into the shared singleton, so the value is seen by every view model; no
                // change notification is raised here.
                ApplicationViewModel.Instance.IsLocal = value;
            }
        }
        #endregion
        #region Utils liste evenements
        private string _statusMessage;
        public string StatusMessage
        {
            get { return _statusMessage; }
            // SetProperty notifies only when the value actually changes.
            set { SetProperty(ref _statusMessage, value); }
        }


        #endregion

        #region Utils barre de menu


        public override Task Initialize()
        {
            // The navigation entry is selected before MvvmCross base initialization runs.
            InitMenuSelectionne();
            return base.Initialize();
        }
        #endregion
        #region Utils business
        /// <summary>
        /// Holds the parameter given by Prepare; it is default until Prepare has run.
        /// </summary>
        protected T Business { get; set; } = default!;
        public override void Prepare(T parameter)
        {
            // MvvmCross calls Prepare with the navigation parameter before Initialize.
            Business = parameter;
        }
        #endregion
        #region onglets
        /// <summary>
        /// Returns the label of the first selected tab, or an empty string when the list is null or
        /// no tab is selected.
        /// </summary>
        private string GetNomOngletSelectionne()
        {
            if (this.ListeOnglets is not null && ListeOnglets.Any(x => x.EstSelectionne))
            {
                return ListeOnglets.FirstOrDefault(x => x.EstSelectionne).Libelle;
            }
            return string.Empty;
        }

        public void InitOnglets(List<string> nomsOnglets)
        {
            // The current selection is read before the collection is replaced, so it can be
            // restored by label.
            var ongletSelectionne = GetNomOngletSelectionne();
            // Each command captures its own index. For example, rebuilding A, B, C with B selected
            // as B, C leaves B selected; if no label matches, the first tab is selected instead,
            // so the list must not be empty.
            this.ListeOnglets = new ObservableCollection<ElementOnglet>(nomsOnglets.Select((x, indexer) =>
            new ElementOnglet()
            {
                isEnabled = true,
                Libelle = x,
                SelectionCommand = new MvxCommand(() => SelectMenu(indexer))
            }));
            SelectMenu(ongletSelectionne);
        }
        public void InitOnglets(List<Tuple<string, bool>> Onglets)
        {
            var ongletSelectionne = GetNomOngletSelectionne();
            // Item1 gives the label and Item2 the enabled state; selection is restored the same
            // way as in the other overload.
            this.ListeOnglets = new ObservableCollection<ElementOnglet>(Onglets.Select((x, indexer) =>
            new ElementOnglet()
            {
                Libelle = x.Item1,
                isEnabled = x.Item2,
                SelectionCommand = new MvxCommand(() => SelectMenu(indexer))
            }));
            SelectMenu(ongletSelectionne);
        }
        public void InitBoutons(List<Tuple<string, bool, Action>> Boutons)
        {
            // Each tuple gives text, enabled state and an action wrapped in an MvxCommand; no
            // selection state is kept for buttons.
            this.ListeBoutons = new ObservableCollection<ElementBouton>(Boutons.Select(x =>
            new ElementBouton() { Text = x.Item1, IsEnabled = x.Item2, ClickCommand = new MvxCommand(x.Item3) }));
        }
        public void InitMenuSelectionne()
        {
            // Finds the first navigation entry whose associated types include this view model's
            // runtime type. ListeElementNavigation may be null, but BaseNavigationViewModel is
            // read without a null check.
            var element = ApplicationViewModel.Instance.BaseNavigationViewModel.ListeElementNavigation?
                .FirstOrDefault(x => x.TypesViewModelsAssocies.Any(t => t == this.GetType()));
            // When no entry matches, the existing selection is left as it is.
            if (element != null)
            {
                // All entries are cleared first, so only the matching entry ends up selected.
                ApplicationViewModel.Instance.BaseNavigationViewModel.ListeElementNavigation.ForEach(x => x.IsSelected = false);
                element.IsSelected = true;
            }
        }


        private ObservableCollection<ElementOnglet>? _ListeOnglets;
        /// <summary>
        /// InitOnglets replaces this collection as a whole rather than editing it in place.
        /// </summary>
        public ObservableCollection<ElementOnglet>? ListeOnglets
        {
            get
            {
                return _ListeOnglets;
            }

            set
            {
                if (_ListeOnglets != value)
                {
                    SetProperty(ref _ListeOnglets, value);
                    RaisePropertyChanged(() => ListeOnglets);
                }
            }
        }
        private ObservableCollection<ElementBouton> _ListeBoutons;
        public ObservableCollection<ElementBouton> ListeBoutons
        {
            get
            {
                return _ListeBoutons;
            }

            set
            {
                if (_ListeBoutons != value)
                {
                    SetProperty(ref _ListeBoutons, value);
                    RaisePropertyChanged(() => ListeBoutons);
                }
            }
        }

        private void SelectMenu(string nomMenu)
        {
            // Copied with ToList so that ForEach is available; every tab is cleared before at most
            // one is set.
            ListeOnglets.ToList().ForEach(x => x.EstSelectionne = false);
            var onglet = ListeOnglets.FirstOrDefault(x => x.Libelle == nomMenu);
            if (onglet != null)
            {
                onglet.EstSelectionne = true;
            }
            else
            {
                // Also reached when nomMenu is empty, for example on the first build, so the first
                // tab becomes the default.
                SelectMenu(0);
            }
        }

        private void SelectMenu(int indexMenu)
        {
            ListeOnglets.ToList().ForEach(x => x.EstSelectionne = false);
            // ElementAt throws when indexMenu is outside the collection.
            ListeOnglets.ElementAt(indexMenu).EstSelectionne = true;
        }
        #endregion
        #region Commands
        public IMvxCommand NavigateBackCommand
        {
            get
            {
                // A new command instance is created on each read; the navigation runs inside
                // SafeExecuteAsync, so failures are reported rather than thrown.
                return new MvxAsyncCommand(async () =>
                   await SafeExecuteAsync(async () =>
                   {
                       await NavigateBack(); ;
                   })
                    );
            }
        }
        #endregion

        #region Méthodes privées
        /// <summary>
        /// Retour à la liste
        /// </summary>
        /// <returns></returns>
        private async Task NavigateBack()
        {
            await ApplicationViewModel.Instance.NavigateBack();
        }
        #endregion
        #region Actualiser affichage suivant action Utilisateur
        private Func<Task> _RefreshGrid;
        /// <summary>
        /// A refresh delegate that can be assigned from outside; nothing shown in this class
        /// invokes it.
        /// </summary>
        public Func<Task>? RefreshGrid
        {
            get
            {
                return _RefreshGrid;
            }
            set
            {
                if (_RefreshGrid != value)
                {
                    _RefreshGrid = value;
                }
            }
        }
        public override void ViewAppeared()
        {
            base.ViewAppeared();
        }
        #endregion

        #region Interface utils
        public virtual Task<bool> SaveBusiness()
        {
            // By default this reports success without saving anything; derived view models
            // override it to do the actual save.
            return Task.FromResult(true);
        }
        #endregion

        #region La surcharge VM qui recevra une notification permanente de la page
        /// <summary>
        /// Last size passed to SizeAllocatedChanged; zero until the first call.
        /// </summary>
        protected double widthView { get; private set; }
        protected double heightView { get; private set; }
        /// <summary>
        /// Modification pendant l'affichgage de la vue:
        /// </summary>
        public virtual void SizeAllocatedChanged(double width, double height)
        {
            // Overrides should call the base method to keep widthView and heightView current.
            widthView = width;
            heightView = height;
        }

        /// <summary>
        /// Empty hook that derived view models override to react when the parent changes.
        /// </summary>
        public virtual void SizeApplicationChanged()
        {
            //le parent est modifié
        }
        #endregion

        /// <summary>
        /// Empty hook that derived view models override.
        /// </summary>
        public virtual void OnVisitesChanged()
        {
            // virtual empty method
        }
    }
    /// <summary>
    ///   Pour les common des <T>ViewModel sans generic
    /// </summary>
    public class BaseViewModel : MvxViewModel
    {
        #region Utils exceptions
        /// <summary>
        /// Same behaviour as the generic version; ElementBouton and ElementOnglet derive from this
        /// class.
        /// </summary>
        protected async Task SafeExecuteAsync(Func<Task> action, [CallerMemberName] string? caller = null)
        {
            try
            {
                await action();
            }
            catch (Exception ex)
            {
                GlobalExceptionHandler.HandleException(ex, $"{this.GetType().Name}.{caller}");
            }
            finally
            {
                if (ApplicationViewModel.Instance?.BusyContent != null)
                {
                    ApplicationViewModel.Instance.BusyContent = null;
                }
                await Extension.UserDialogsExtensions.EndingLoading();
            }
        }
        #endregion
    }
}
