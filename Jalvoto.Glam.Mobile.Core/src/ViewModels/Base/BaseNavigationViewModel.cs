/*
 * Acts as the shared base for navigation pages: it picks the first page to show, builds the header
 * menu from the user's profile and access rights, and derives a breadcrumb from whichever menu
 * entry is selected. The constructor chooses the starting page, then builds the menu and the
 * breadcrumb only when a session user exists, and finally registers the instance on the
 * application singleton. Menu selection state lives on the ElementNavigationViewModel entries in
 * ListeElementNavigation; RefreshFilAriane and UpdateMenuSelected only read it. Size changes are
 * pushed down from here to the application, the navigation element singleton and the current page
 * view model.
 */
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.DTO;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Mobile.Core.Helpers;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesCodesPostaux;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesCommunes;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesExports;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesGrillesTarifaires;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesOffices;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesOrganismes;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesProduits;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesProduitsBoutique;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesSIRENE;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesStatistiques;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesTerritoires;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesUtilisateurs;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Boutique.PanierProduits;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Facturation;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Header;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesMeubles;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesProprietaires;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesVisites;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.MesInformations;
using MvvmCross.Commands;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Base
{
    /// <summary>
    /// Base for pages that show the header menu and breadcrumb; it also gives default no-op save,
    /// change-check and refresh members.
    /// </summary>
    public class BaseNavigationViewModel : BaseViewModel, IBaseViewModel
    {
        public ApplicationViewModel ApplicationVM => ApplicationViewModel.Instance;
        public ElementNavigationViewModel ElementNavigationVM => ElementNavigationViewModel.Instance;
        public string CommentAltUpload => "\uF80F";
        #region CONSTRUCTEUR
        public BaseNavigationViewModel()
        {
            // Set before the menu is built so RefreshFilAriane and DeselectionneMenu never see a
            // null list, even when there is no session user.
            ListeElementNavigation = new List<ElementNavigationViewModel>();
            // Each construction adds its own handler. A network change re-raises
            // IsInternetAvailable so bindings read the connection state again.
            Connectivity.ConnectivityChanged += (s, e) =>
            {
                RaisePropertyChanged(() => IsInternetAvailable);
            };
            #region CHARGEMENT MENU 

            // First access is checked before login state, so a first-time launch always shows the
            // first-connection page, whether or not a user is flagged as connected.
            if (ApplicationViewModel.Instance.isFirstAccess)
            {
                NavigationViewModel = new PremiereConnexionViewModel();
            }
            else if (!ApplicationViewModel.Instance.UtilisateurConnecte)
            {
                NavigationViewModel = new IdentificationViewModel();
            }
            else
            {
                NavigationViewModel = new AccueilViewModel();
            }
            // Without a session user the menu stays empty and the breadcrumb is left unset.
            if (ApplicationViewModel.Instance.Session.User != null)
            {
                ConstruireMenu(this, ApplicationViewModel.Instance.Session.User.Profil);
                if (ListeElementNavigation.Any())
                {
                    // Forces the first entry selected after ConstruireMenu ran, so the
                    // RefreshFilAriane call below finds the first entry selected and yields the
                    // single crumb "Accueil" marked as last.
                    ListeElementNavigation[0].IsSelected = true;
                }
                RefreshFilAriane();
            }
            #endregion
            // Publishes this instance as the application's current navigation view model; the most
            // recently built page replaces the previous one.
            ApplicationViewModel.Instance.BaseNavigationViewModel = this;
        }
        #endregion
        #region FIL D'ARIANE
        /// <summary>
        /// Rebuilds the breadcrumb from the selection state of the menu. "Accueil" is always first
        /// and reuses the first entry's click command. If the first entry is selected it is the
        /// only crumb and is marked last. Otherwise the first selected entry is added as the last
        /// crumb. With no selected entry, "Accueil" alone is shown, not marked last. With an empty
        /// menu the breadcrumb is an empty list.
        /// </summary>
        public void RefreshFilAriane()
        {
            // MAJ DU FIL D'ARIANE
            List<ElementFilAriane> listTemp = new List<ElementFilAriane>();
            if (ListeElementNavigation != null && ListeElementNavigation.Any())
            {
                listTemp.Add(new ElementFilAriane() { Libelle = "Accueil", ClickCommand = ListeElementNavigation[0].ClickCommand });
                if (ListeElementNavigation[0].IsSelected)
                {
                    listTemp[0].IsLast = true;
                    ListElementFilAriane = listTemp;
                }
                else
                {
                    ElementNavigationViewModel ElementparentVMSelected = ListeElementNavigation.Where(x => x.IsSelected).FirstOrDefault();
                    if (ElementparentVMSelected != null)
                    {
                        listTemp.Add(new ElementFilAriane() { Libelle = ElementparentVMSelected.Libelle, ClickCommand = ElementparentVMSelected.ClickCommand, IsLast = true });
                    }
                }
            }
            // A new list is assigned on each call because the setter only raises a change when the
            // reference differs.
            ListElementFilAriane = listTemp;
        }
        List<ElementNavigationViewModel> _ListeElementNavigation;
        /// <summary>
        /// Compared by reference, so only assigning another list instance notifies the view;
        /// editing the current list in place does not.
        /// </summary>
        public List<ElementNavigationViewModel> ListeElementNavigation
        {
            get { return _ListeElementNavigation; }
            set
            {
                if (_ListeElementNavigation != value)
                {
                    SetProperty(ref _ListeElementNavigation, value, nameof(ListeElementNavigation));
                }
            }
        }
        bool _subMenuSelected;
        public bool SubMenuSelected
        {
            get { return _subMenuSelected; }
            set
            {
                SetProperty(ref _subMenuSelected, value, nameof(SubMenuSelected));
            }
        }

        /// <summary>
        /// True when a selected and visible entry carries sub menus. With a null list the previous
        /// value is kept.
        /// </summary>
        public void UpdateMenuSelected()
        {
            if (ListeElementNavigation != null)
            {
                SubMenuSelected = ListeElementNavigation.Any(x => x.IsSelected && x.IsShow && x.HasSubMenus);
            }
        }

        /// <summary>
        /// Needs a non-null list. Only clears the flags; the breadcrumb is not rebuilt here.
        /// </summary>
        public void DeselectionneMenu()
        {
            ListeElementNavigation.ForEach(x => x.IsSelected = false);
        }

        IBaseViewModel _NavigationViewModel;
        /// <summary>
        /// Holds the page view model shown inside the navigation frame; SizeApplicationChanged
        /// forwards size changes to it.
        /// </summary>
        public IBaseViewModel NavigationViewModel
        {
            get { return _NavigationViewModel; }
            set
            {
                if (value != _NavigationViewModel)
                {
                    SetProperty(ref _NavigationViewModel, value, nameof(NavigationViewModel));
                }
            }
        }

        /// <summary>
        /// Only the full Internet access level counts; Local, ConstrainedInternet, None and Unknown
        /// all give false.
        /// </summary>
        public bool IsInternetAvailable
        {
            get
            {
                if (Xamarin.Essentials.Connectivity.NetworkAccess == Xamarin.Essentials.NetworkAccess.Internet) return true;
                return false;
            }
        }
        List<ElementFilAriane> _ListElementFilAriane;

        public List<ElementFilAriane> ListElementFilAriane
        {
            get { return _ListElementFilAriane; }
            set
            {
                if (_ListElementFilAriane != value)
                {
                    SetProperty(ref _ListElementFilAriane, value, nameof(ListElementFilAriane));
                }
            }
        }
        /// <summary>
        /// A new command is built on every read. It opens the support page with no parameter.
        /// </summary>
        public IMvxCommand AideCommand
        {
            get
            {
                return new MvxCommand(async () =>
                {
                    await ApplicationViewModel.Instance.Navigate<SupportViewModel>(null);
                });
            }
        }
        /// <summary>
        /// Hands the sign-out flow to the application singleton, which navigates back to the
        /// identification page.
        /// </summary>
        public IMvxCommand SignOutCommand
        {
            get
            {
                return new MvxCommand(async () =>
                {
                    await ApplicationViewModel.Instance.NaviguerVersIdentification();
                });
            }
        }
        public IMvxCommand NaviguerVersHomePage
        {
            get => new MvxCommand(async () => await ApplicationViewModel.Instance.NaviguerVersHomePage());
        }

        bool _IsMajEncours;
        /// <summary>
        /// The setter raises a change for MajEnCours, the status text derived from this flag, not
        /// for the flag itself.
        /// </summary>
        public bool IsMajEnCours
        {
            get
            {
                return _IsMajEncours;
            }
            set
            {
                if (_IsMajEncours != value)
                {
                    _IsMajEncours = value;
                    RaisePropertyChanged(() => MajEnCours);
                }
            }
        }
        /// <summary>
        /// Shows the pending-save message while IsMajEnCours is true, and an empty string
        /// otherwise.
        /// </summary>
        public string MajEnCours
        {
            get
            {
                if (IsMajEnCours)
                {
                    return "En attente d'enregistrement";
                }
                return "";
            }
        }
        #endregion
        #region NAVIGATION HEADER

        /// <summary>
        /// Builds the header entries into a local list and publishes it once at the end, so bound
        /// views receive the finished menu in a single change. Each entry gets that same list and a
        /// parent navigation view model.
        /// </summary>
        public void ConstruireMenu(BaseNavigationViewModel BaseNavigationVM, Nullable<eProfilUtilisateur> profil)
        {
            List<ElementNavigationViewModel> listeElementNavigation = new List<ElementNavigationViewModel>();
            // The three fixed entries are selected only when the runtime type of this page is
            // exactly their list page; detail pages and subclasses do not match this test.
            listeElementNavigation.Add(new ElementNavigationViewModel(listeElementNavigation, BaseNavigationVM)
            {
                Libelle = "Prestataires",
                SelectCommand = new MvxCommand(async () => await ApplicationViewModel.Instance.Navigate<LesProprietairesViewModel>(null)),
                IsSelected = this.GetType() == typeof(LesProprietairesViewModel),
                TypesViewModelsAssocies = new List<Type> { typeof(LesProprietairesViewModel), typeof(LesProprietairesDetailViewModel) },
                IsVisibleModeMobile = true
            });

            listeElementNavigation.Add(new ElementNavigationViewModel(listeElementNavigation, BaseNavigationVM)
            {
                Libelle = "Établissements",
                SelectCommand = new MvxCommand(async () => await ApplicationViewModel.Instance.Navigate<LesMeublesViewModel>(null)),
                IsSelected = this.GetType() == typeof(LesMeublesViewModel),
                TypesViewModelsAssocies = new List<Type> { typeof(LesMeublesViewModel), typeof(LesMeublesDetailViewModel) },
                IsVisibleModeMobile = true
            });

            listeElementNavigation.Add(new ElementNavigationViewModel(listeElementNavigation, BaseNavigationVM)
            {
                Libelle = "Visites",
                SelectCommand = new MvxCommand(async () => await ApplicationViewModel.Instance.Navigate<LesVisitesViewModel>(null)),
                IsSelected = this.GetType() == typeof(LesVisitesViewModel),
                TypesViewModelsAssocies = new List<Type> { typeof(LesVisitesViewModel), typeof(ResultatVisite2022ViewModel), typeof(ResultatVisiteViewModel) },
                IsVisibleModeMobile = true
            });
            /*
             PARTIE ADMIN
             */
            List<(string, IMvxCommand)> listesubmenus = new List<(string, IMvxCommand)>();
            // The Facturation entry is added only with billing access. It receives listesubmenus,
            // which stays empty, and it is not shown in mobile mode.
            if (ApplicationViewModel.Instance.AccesFacturation)
            {
                listeElementNavigation.Add(new ElementNavigationViewModel(listeElementNavigation, this)
                {
                    Libelle = "Facturation",
                    ListeSubMenus = listesubmenus,
                    SelectCommand = new MvxCommand(async () => await ApplicationViewModel.Instance.Navigate<LesFacturesViewModel>(null)),
                    TypesViewModelsAssocies = new List<Type> { },
                    IsVisibleModeMobile = false
                });
            }
            // The profile is a nullable flags value: null or any value without the Admin flag
            // skips the whole Admin menu.
            if (profil?.HasFlag(eProfilUtilisateur.Admin) == true)
            {
                List<(string, IMvxCommand)> sousMenus = new List<(string, IMvxCommand)>();
                sousMenus.Add(("Organismes", new MvxCommand(async () => await ApplicationViewModel.Instance.Navigate<LesOrganismesViewModel>(null))));
                sousMenus.Add(("Utilisateurs", new MvxCommand(async () => await ApplicationViewModel.Instance.Navigate<LesUtilisateursViewModel>(null))));
                sousMenus.Add(("Exports", new MvxCommand(async () => await ApplicationViewModel.Instance.Navigate<LesExportsViewModel>(null))));
                // Statistics are hidden for starter sessions. The admin sub menu therefore has 8
                // fixed items, plus 1 without starter, plus 3 with billing access: for example a
                // starter session with billing gets 8 + 3 = 11 items.
                if (!ApplicationViewModel.Instance.Session.isStarter)
                {
                    sousMenus.Add(("Statistiques", new MvxCommand(async () => await ApplicationViewModel.Instance.Navigate<LesStatistiquesViewModel>(null))));
                }
                sousMenus.Add(("Offices de tourisme", new MvxCommand(async () => await ApplicationViewModel.Instance.Navigate<LesOfficesViewModel>(null))));
                sousMenus.Add(("Territoires", new MvxCommand(async () => await ApplicationViewModel.Instance.Navigate<LesTerritoiresViewModel>(null))));
                sousMenus.Add(("Codes postaux", new MvxCommand(async () => await ApplicationViewModel.Instance.Navigate<LesCodesPostauxViewModel>(null))));
                sousMenus.Add(("Communes", new MvxCommand(async () => await ApplicationViewModel.Instance.Navigate<LesCommunesViewModel>(null))));
                sousMenus.Add(("Pays", new MvxCommand(async () => await ApplicationViewModel.Instance.Navigate<LesPaysViewModel>(null))));
                // The three billing products items are each guarded by the same access flag, so
                // they appear together or not at all.
                if (ApplicationViewModel.Instance.AccesFacturation)
                {
                    sousMenus.Add(("Produits", new MvxCommand(async () => await ApplicationViewModel.Instance.Navigate<LesProduitsViewModel>(null))));
                }
                if (ApplicationViewModel.Instance.AccesFacturation)
                {
                    sousMenus.Add(("Produits boutique", new MvxCommand(async () => await ApplicationViewModel.Instance.Navigate<LesProduitsBoutiqueViewModel>(null))));
                }
                if (ApplicationViewModel.Instance.AccesFacturation)
                {
                    sousMenus.Add(("Grilles tarifaires", new MvxCommand(async () => await ApplicationViewModel.Instance.Navigate<LesGrillesTarifairesViewModel>(null))));
                }

                // Admin becomes the selected entry when no entry added before it reports
                // IsSelected, for example on an admin page, where none of the three type checks
                // match.
                listeElementNavigation.Add(new ElementNavigationViewModel(listeElementNavigation, this)
                {
                    Libelle = "Admin",
                    ListeSubMenus = sousMenus,
                    TypesViewModelsAssocies = new List<Type> { typeof(LesOrganismesViewModel), typeof(LesUtilisateursViewModel), typeof(LesExportsViewModel), typeof(LesStatistiquesViewModel), typeof(LesOfficesViewModel), typeof(LesTerritoiresViewModel), typeof(LesCodesPostauxViewModel), typeof(LesCommunesViewModel), typeof(LesPaysViewModel), typeof(LesProduitsViewModel), typeof(LesProduitsBoutiqueViewModel), typeof(LesGrillesTarifairesViewModel) },
                    IsSelected = !listeElementNavigation.Any(x => x.IsSelected)
                });

            }

            // Replaces the menu with a new list instance, so the reference check in the setter
            // always raises the change.
            ListeElementNavigation = listeElementNavigation;
        }

        /// <summary>
        /// Default for pages with nothing to save: completes at once with success.
        /// </summary>
        public Task<bool> SaveBusiness()
        {
            return Task.FromResult<bool>(true);
        }
        /// <summary>
        /// Default reports no pending change.
        /// </summary>
        public bool IsMaj()
        {
            return false;
        }
        /// <summary>
        /// 20 once the device width is above 1050, otherwise 17; a width of exactly 1050 gives 17.
        /// </summary>
        public int SizeIconSupport
        {
            get
            {
                if (DeviceHelper.Width > 1050d)
                {
                    return 20;
                }
                return 17;
            }
        }

        protected double widthView { get; private set; }
        protected double heightView { get; private set; }
        /// <summary>
        /// Records the allocated size for derived pages, which may override this and read widthView
        /// and heightView.
        /// </summary>
        public virtual void SizeAllocatedChanged(double width, double height)
        {
            widthView = width;
            heightView = height;
        }
        /// <summary>
        /// Re-raises SizeIconSupport so it is read again from the current device width, then passes
        /// the change to the application, the navigation element singleton and the current page,
        /// skipping any that are null.
        /// </summary>
        public virtual void SizeApplicationChanged()
        {
            RaisePropertyChanged(() => SizeIconSupport);
            ApplicationVM?.SizeApplicationChanged();
            ElementNavigationVM?.SizeApplicationChanged();
            NavigationViewModel?.SizeApplicationChanged();
        }
        #endregion
        #region PLAN 
        /// <summary>
        /// Default refresh does nothing and returns an already completed task.
        /// </summary>
        public virtual Task RefreshData()
        {
            return Task.FromResult<bool>(true);
        }
        #endregion
        public void OnVisitesChanged()
        {

        }
    }
    /// <summary>
    /// One breadcrumb entry: its label, the command run on click, and whether it is the final
    /// crumb.
    /// </summary>
    public class ElementFilAriane
    {
        public IMvxCommand ClickCommand { get; set; }
        public bool IsLast { get; set; }
        public string Libelle { get; set; }
    }
}
