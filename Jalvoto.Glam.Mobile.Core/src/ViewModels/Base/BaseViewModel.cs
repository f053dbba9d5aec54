/*
 * Base for typed MvvmCross view models. Prepare stores the navigation parameter as Business,
 * Initialize marks the matching side-menu entry, and a tab strip and a button bar are built from
 * plain lists. Rebuilding the tabs keeps the previously selected label selected when it still
 * exists. IsMajEnCours tracks pending changes and drives the MajEnCours status text. Version, DNS
 * and local-mode values come from the shared ApplicationViewModel.Instance, and virtual no-op
 * hooks let derived view models react to saving, refreshing and size changes.
 */
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Header;
using KellermanSoftware.CompareNetObjects;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Base
{
    /// <summary>
    /// Classe de base apportant l'ouverture de menu, utilisé par les viewmodels typés qui utilise des objets
    /// </summary>
    public class BaseViewModel<T> : MvxViewModel<T>, IBaseViewModel
    {
        private bool _IsMajEncours = false;
        private string _statusMessage;
        private ObservableCollection<ElementOnglet> _ListeOnglets;
        private ObservableCollection<ElementBouton> _ListeBoutons;
        private Func<Task> _RefreshGrid;

        /// <summary>
        /// Runs on every construction; the null-conditional calls skip the breadcrumb refresh when
        /// the application view model or its navigation model is not set.
        /// </summary>
        public BaseViewModel()
        {
            ApplicationViewModel.Instance?.BaseNavigationViewModel?.RefreshFilAriane();
        }

        /// <summary>
        /// Marks the view model as having pending changes before notifying, so any property raised
        /// this way switches MajEnCours to the waiting message.
        /// </summary>
        public Task RaisePropertyChangedWithTrace<T1>(Expression<Func<T1>> property)
        {
            IsMajEnCours = true;
            return base.RaisePropertyChanged(property);
        }

        bool IBaseViewModel.IsMaj()
        {
            return IsMajEnCours;
        }

        /// <summary>
        /// Lets callers set the pending flag directly, for example back to false after a save, and
        /// completes at once.
        /// </summary>
        public Task UpdateIsMaj(bool value)
        {
            IsMajEnCours = value;
            return Task.CompletedTask;
        }

        public virtual async Task RefreshData()
        {
        }

        public bool IsMajEnCours
        {
            get => _IsMajEncours;
            // Raises only on a real change, and also notifies MajEnCours because that text is
            // derived from this flag.
            set
            {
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
                if (IsMajEnCours == false)
                    return "";
                else
                { 
                    return "En attente d'enregistrement";
                }
            }
        }

        /// <summary>
        /// These pass-throughs require ApplicationViewModel.Instance to be set.
        /// </summary>
        public string ApplicationVersion
        {
            get
            {
                return ApplicationViewModel.Instance.Version;
            }
        }

        public string Dns
        {
            get
            {
                return ApplicationViewModel.Instance.Dns;
            }
        }


        public bool IsLocal
        {
            get
            {
                return ApplicationViewModel.Instance.IsLocal;
            }
            set
            {
                ApplicationViewModel.Instance.IsLocal = value;
            }
        }

        public string StatusMessage
        {
            get { return _statusMessage; }
            set { SetProperty(ref _statusMessage, value, "StatusMessage"); }
        }

        /// <summary>
        /// Selects the side-menu entry before base initialization runs.
        /// </summary>
        public override Task Initialize()
        {
            InitMenuSelectionne();
            return base.Initialize();
        }

        protected T Business
        {
            get;set;
        }
   
        public override void Prepare(T parameter)
        {
            Business = parameter;
        }

        #region Bonnes pratiques sur les menus

        /// <summary>
        /// Returns the label of the first selected tab, or empty when there is no list or nothing
        /// is selected.
        /// </summary>
        private string GetNomOngletSelectionne()
        {
            if (ListeOnglets == null || !ListeOnglets.Any(x => x.EstSelectionne))
            {
                return string.Empty;
            }
            else
            {
                return ListeOnglets.FirstOrDefault(x => x.EstSelectionne).Libelle;
            }
        }

        /// <summary>
        /// Rebuilding replaces the whole collection, so the selected label is read first and
        /// applied again afterwards. Tabs A, B, C with B selected, rebuilt as A, C, B, reselect B
        /// at index 2; rebuilt as X, Y, the label is missing and index 0 is selected. The list must
        /// not be empty, because the fallback selects element 0.
        /// </summary>
        public void InitOnglets(List<string> nomsOnglets)
        {
            string libelle = GetNomOngletSelectionne();
            // Each tab command captures its own position from the Select index, so a tap selects
            // by index rather than by label.
            ListeOnglets = new ObservableCollection<ElementOnglet>(
                nomsOnglets.Select((x, indexer) => new ElementOnglet()
                {
                    isEnabled = true,
                    Libelle = x,
                    SelectionCommand = new MvxCommand(() => SelectMenu(indexer))
                }));

            SelectMenu(libelle);
        }


        /// <summary>
        /// Works like the string overload, except that Item2 sets isEnabled. Selection never looks
        /// at that flag; it is only exposed to the view.
        /// </summary>
        public void InitOnglets(List<Tuple<string,bool>> Onglets)
        {
            string libelle = GetNomOngletSelectionne();
            ListeOnglets = new ObservableCollection<ElementOnglet>(
                Onglets.Select((x, indexer) => new ElementOnglet()
                {
                    Libelle = x.Item1,
                    isEnabled = x.Item2,
                    SelectionCommand = new MvxCommand(() => SelectMenu(indexer))
                }));

            SelectMenu(libelle);
        }


        /// <summary>
        /// Wraps each Action in an MvxCommand. Item2 only sets IsEnabled and does not change
        /// whether the command can run.
        /// </summary>
        public void InitBoutons(List<Tuple<string, bool, Action>> Boutons)
        {
            ListeBoutons = new ObservableCollection<ElementBouton>(
                Boutons.Select(x => new ElementBouton()
                {
                    Text = x.Item1,
                    IsEnabled = x.Item2,
                    ClickCommand = new MvxCommand(x.Item3)
                }));
        }

        /// <summary>
        /// Matches on the runtime type, so a derived view model finds the entry that lists its own
        /// class. All entries are cleared before one is set, and if none matches the current
        /// selection stays as it is.
        /// </summary>
        public void InitMenuSelectionne()
        {
            var menu = ApplicationViewModel.Instance.BaseNavigationViewModel.ListeElementNavigation?.FirstOrDefault(x => x.TypesViewModelsAssocies.Any(t => t == GetType()));
            if (menu != null)
            {
                ApplicationViewModel.Instance.BaseNavigationViewModel.ListeElementNavigation.ForEach(x => x.IsSelected = false);
                menu.IsSelected = true;
            }
        }


        /// <summary>
        /// liste des onglets à afficher sur la vue
        /// </summary>
        public ObservableCollection<ElementOnglet> ListeOnglets
        {
            get => _ListeOnglets;
            // Notifies only when a new collection is assigned; adding or removing items relies on
            // the collection's own change events.
            set
            {
                if (_ListeOnglets != value)
                {
                    SetProperty(ref _ListeOnglets, value);
                    RaisePropertyChanged(() => ListeOnglets);
                }
            }
        }

        /// <summary>
        /// Liste des boutons à afficher sur la vue
        /// </summary>
        public ObservableCollection<ElementBouton> ListeBoutons
        {
            get => _ListeBoutons;
            set
            {
                if (_ListeBoutons != value)
                {
                    SetProperty(ref _ListeBoutons, value);
                    RaisePropertyChanged(() => ListeBoutons);
                }
            }
        }

        /// <summary>
        /// Clears every tab, then selects the first one whose label matches; an unknown or empty
        /// label falls back to the first tab.
        /// </summary>
        private void SelectMenu(string nomMenu)
        {
            ListeOnglets.ToList().ForEach(x => x.EstSelectionne = false);
            ElementOnglet onglet = ListeOnglets.FirstOrDefault(x => x.Libelle == nomMenu);
            if (onglet != null)
            {
                onglet.EstSelectionne = true;
            }
            else
            {
                SelectMenu(0);
            }
        }

        /// <summary>
        /// indexMenu must be within the list, otherwise ElementAt throws.
        /// </summary>
        private void SelectMenu(int indexMenu)
        {
            ListeOnglets.ToList().ForEach(x => x.EstSelectionne = false);
            ListeOnglets.ElementAt(indexMenu).EstSelectionne = true;
        }

        /// <summary>
        /// Command pour retourn en arrière
        /// </summary>
        public IMvxCommand NavigateBackCommand
        {
            // A new command object is created on each read.
            get
            {
                return new MvxCommand(async () => await NavigateBack());
            }
        }

        /// <summary>
        /// Navigate back.
        /// </summary>
        private async Task NavigateBack()
        {
           await ApplicationViewModel.Instance.NavigateBack();
        }

        #endregion

        /// <summary>
        /// Stored without a property-change notification, so bindings are not told when it is
        /// replaced.
        /// </summary>
        public Func<Task> RefreshGrid
        {
            get => _RefreshGrid;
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

        /// <summary>
        /// The default save reports success without doing anything; overrides supply the real save
        /// and its result.
        /// </summary>
        public virtual Task<bool> SaveBusiness()
        {
            return Task.FromResult(true);
        }

        protected double widthView { get; private set; }
        protected double heightView { get; private set; }

        /// <summary>
        /// Stores the latest view size for derived classes to read through widthView and
        /// heightView.
        /// </summary>
        public virtual void SizeAllocatedChanged(double width, double height)
        {
            widthView = width;
            heightView = height;
        }

        public virtual void SizeApplicationChanged()
        {
        }

        public virtual void OnVisitesChanged()
        {
        }

    }
}
