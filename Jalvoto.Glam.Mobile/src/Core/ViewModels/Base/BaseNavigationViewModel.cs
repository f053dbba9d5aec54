/*
 * Shell view model that holds the page currently shown, the side menu, the breadcrumb, a small
 * version menu, toast state and connectivity state. The constructor picks the starting page from
 * application state, builds the menu for the signed-in user's profile, selects the first entry,
 * derives the breadcrumb and then registers itself on the shared ApplicationViewModel singleton.
 * Menu entries, breadcrumb items and version-menu items all navigate through
 * ApplicationViewModel.Navigate inside SafeExecuteAsync. The breadcrumb is rebuilt from the
 * entries' IsSelected flags, so RefreshFilAriane has to run after the selection changes. Size
 * changes go first to this object, then to the application and to the hosted page.
 */
using Jalvoto.Glam.Mobile.Core.Extension;
using Jalvoto.Glam.Mobile.Core.Helpers;
using Jalvoto.Glam.Mobile.Core.Services;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Facturation;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.GestionCommunes;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesCodesPostaux;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesCommunes;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesExports;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesGrillesTarifaires;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesOffices;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesOrganismes;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesProduits;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesProduitsBoutique;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesStatistiques;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesTerritoires;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesUtilisateurs;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Header;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesMeubles;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesProprietaires;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesVisites;
using Jalvoto.Glam.Models.Enums;
using Microsoft.Maui.Networking;
using MvvmCross.Commands;
using System.Linq;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Base
{
	public class BaseNavigationViewModel : BaseViewModel, IBaseViewModel
	{
		#region FIELDS
		private bool _MenuVersionEstOuvert;
		private List<ElementMenuVersion> _ListeMenuVersion;
		private List<ElementNavigationViewModel> _ListeElementNavigation;
		private bool _subMenuSelected;
		private IBaseViewModel _NavigationViewModel;
		private List<ElementFilAriane> _ListElementFilAriane;
		#endregion

		#region PROPERTIES
		/// <summary>
		/// Both properties read the singletons on every access, so they reflect whatever instance
		/// is current at that moment.
		/// </summary>
		public ApplicationViewModel ApplicationVM { get => ApplicationViewModel.Instance; }
		public ElementNavigationViewModel ElementNavigationVM { get => ElementNavigationViewModel.Instance; }
		public string CommentAltUpload { get { return "\uF80F"; } }
		public IMvxCommand OuvrirMenuVersionCommand
		{
			// Each read of this property builds a new command instance. The toggle only works when
			// the session user is a supervisor; for anyone else, executing it does nothing.
			get => new MvxCommand(() =>
			{
				if (!ApplicationVM.Session.IsSuperviseur) return;
				MenuVersionEstOuvert = !MenuVersionEstOuvert;
			});
		}

		public IMvxCommand FermerMenuVersionCommand
		{
			// Unlike the open command, closing has no profile check, so any user can always
			// dismiss the menu.
			get => new MvxCommand(() =>
			{
				MenuVersionEstOuvert = false;
			});
		}

		public bool MenuVersionEstOuvert
		{
			get => _MenuVersionEstOuvert;
			set => SetProperty(ref _MenuVersionEstOuvert, value);
		}

		public List<ElementMenuVersion> ListeMenuVersion
		{
			// The list is built on the first read and cached in the field, so its commands are
			// created once.
			get => _ListeMenuVersion ?? (_ListeMenuVersion = new List<ElementMenuVersion>
			{
				new()
				{
					Libelle = "Gestion des communes",
					ClickCommand = new MvxAsyncCommand(async () => await SafeExecuteAsync(async () =>
					{
						// The menu is closed before navigating so that it is already hidden when
						// the new page appears.
						MenuVersionEstOuvert = false;
					    await ApplicationViewModel.Instance.Navigate<GestionCommunesViewModel>();
						return;
					}), null, false),
				}
			});
		}

		#endregion

		#region CONSTRUCTOR
		public BaseNavigationViewModel()
		{
			ToastIsVisible = false;
			ListeElementNavigation = new List<ElementNavigationViewModel>();
			// Each construction subscribes a new handler to the static Connectivity event. The
			// handler only raises a change notification so that bindings re-read
			// IsInternetAvailable.
			Connectivity.ConnectivityChanged += (s, e) => RaisePropertyChanged(() => IsInternetAvailable);
			// The checks run in order: a first access wins over the sign-in state, and the home
			// page is used only for an already connected user.
			if (ApplicationVM.isFirstAccess)
			{
				NavigationViewModel = new PremiereConnexionViewModel();
			}
			else if (!ApplicationVM.UtilisateurConnecte)
			{
				NavigationViewModel = new IdentificationViewModel();
			}
			else
			{
				NavigationViewModel = new AccueilViewModel();
			}

			// The menu is built only when a session user exists; otherwise ListeElementNavigation
			// stays as the empty list created above.
			if (ApplicationVM.Session.User is not null)
			{
				ConstruireMenu(this, ApplicationVM.Session.User.Profil);
				if (ListeElementNavigation.Any())
				{
					// The first entry is forced to selected before the breadcrumb is built, so the
					// breadcrumb starts as the single "Accueil" item.
					ListeElementNavigation[0].IsSelected = true;
				}
				RefreshFilAriane();
			}
			// Registration comes last, so ApplicationViewModel only sees this instance after its
			// menu and breadcrumb are ready.
			ApplicationVM.BaseNavigationViewModel = this;
		}
		#endregion

		#region METHODS


		/// <summary>
		/// Builds at most two crumbs. The first is always labelled "Accueil" and reuses the first
		/// menu entry's ClickCommand. If that entry is selected, it is the only crumb and is marked
		/// last. Otherwise the first selected entry becomes a second crumb marked last. With no
		/// entries, an empty list is assigned rather than null.
		/// </summary>
		public void RefreshFilAriane()
		{
			List<ElementFilAriane> listElement = new List<ElementFilAriane>();
			if (ListeElementNavigation != null && ListeElementNavigation.Any())
			{
				listElement.Add(new ElementFilAriane() { Libelle = "Accueil", ClickCommand = ListeElementNavigation[0].ClickCommand });

				if (ListeElementNavigation[0].IsSelected)
				{
					listElement[0].IsLast = true;
					ListElementFilAriane = listElement;
					return;
				}

				// When no entry is selected, only the "Accueil" crumb remains, and it is not
				// flagged IsLast.
				ElementNavigationViewModel element = ListeElementNavigation.Where(x => x.IsSelected).FirstOrDefault();
				if (element is not null)
				{
					listElement.Add(new ElementFilAriane() { Libelle = element.Libelle, ClickCommand = element.ClickCommand, IsLast = true });
				}
			}
			ListElementFilAriane = listElement;
		}

		public List<ElementNavigationViewModel> ListeElementNavigation
		{
			get { return _ListeElementNavigation; }
			set
			{
				// The check compares references, so changing the existing list in place raises no
				// notification; only a new list refreshes the bindings.
				if (_ListeElementNavigation != value)
				{
					SetProperty(ref _ListeElementNavigation, value);
				}
			}
		}

		public bool SubMenuSelected
		{
			get { return _subMenuSelected; }
			set { SetProperty(ref _subMenuSelected, value); }
		}

		/// <summary>
		/// True when at least one entry is selected, shown and has sub-menus, for example the
		/// selected "Admin" entry. A null list leaves the flag unchanged.
		/// </summary>
		public void UpdateMenuSelected()
		{
			if (ListeElementNavigation != null)
			{
				SubMenuSelected = ListeElementNavigation.Any(x => x.IsSelected && x.IsShow && x.HasSubMenus);
			}
		}

		/// <summary>
		/// Clears every entry's selection without rebuilding the breadcrumb; callers should run
		/// RefreshFilAriane afterwards. The list must be non-null, which the constructor ensures.
		/// </summary>
		public void DeselectionneMenu()
		{
			ListeElementNavigation.ForEach(x => x.IsSelected = false);

		}

		public IBaseViewModel NavigationViewModel
		{
			get { return _NavigationViewModel; }
			set
			{
				if (value != _NavigationViewModel)
				{
					SetProperty(ref _NavigationViewModel, value);
				}
			}
		}

		/// <summary>
		/// Only full internet access counts; states such as constrained or local-only access return
		/// false.
		/// </summary>
		public bool IsInternetAvailable
		{
			get
			{
				if (Connectivity.NetworkAccess == NetworkAccess.Internet)
					return true;
				return false;
			}
		}

		public List<ElementFilAriane> ListElementFilAriane
		{
			get { return _ListElementFilAriane; }
			set
			{
				if (_ListElementFilAriane != value)
				{
					SetProperty(ref _ListElementFilAriane, value);
				}
			}
		}

		/// <summary>
		/// Like the other command properties below, each read creates a new command, and
		/// SafeExecuteAsync wraps the navigation.
		/// </summary>
		public IMvxCommand AideCommand
		{
			get => new MvxAsyncCommand(async () => await SafeExecuteAsync(async () =>
			{
				await ApplicationVM.Navigate<SupportViewModel>();
				return;
			}));
		}

		public IMvxCommand SignOutCommand
		{
			get => new MvxAsyncCommand(async () => await SafeExecuteAsync(async () =>
			{
				await ApplicationVM.NaviguerVersIdentification();
				return;
			}));
		}

		public IMvxCommand NaviguerVersHomePage
		{
			get => new MvxAsyncCommand(async () => await SafeExecuteAsync(async () =>
			{
				await ApplicationVM.NaviguerVersHomePage();
				return;

			}));
		}

		private bool _IsMajEncours;
		/// <summary>
		/// The setter raises a change only for the derived MajEnCours text, so bindings to the
		/// waiting label update when the flag flips.
		/// </summary>
		public bool IsMajEnCours
		{
			get => _IsMajEncours;
			set
			{
				if (_IsMajEncours != value)
				{
					_IsMajEncours = value;
					RaisePropertyChanged(() => MajEnCours);
				}
			}
		}

		public string MajEnCours => IsMajEnCours ? "En attente d'enregistrement" : "";

		/// <summary>
		/// Builds the entries in display order: Prestataires, Établissements, Visites, then
		/// Facturation if billing access is on, then Admin for administrator profiles. The result
		/// is assigned in one step at the end, so bindings see a single change.
		/// </summary>
		public void ConstruireMenu(BaseNavigationViewModel BaseNavigationVM, eProfilUtilisateur? profil)
		{
			List<ElementNavigationViewModel> mainElements = new List<ElementNavigationViewModel>();

			// An entry starts selected when the running instance's type is exactly that section's
			// list view model. TypesViewModelsAssocies also lists the detail and result pages that
			// belong to the same section.
			mainElements.Add(new ElementNavigationViewModel(mainElements, BaseNavigationVM)
			{
				Libelle = "Prestataires",
			    SelectCommand = new MvxAsyncCommand(async () => await SafeExecuteAsync(async () =>
			    {
			        await ApplicationVM.Navigate<LesProprietairesViewModel>();
			        return;

				}), null, false),
				IsSelected = (this.GetType() == typeof(LesProprietairesViewModel)),
				TypesViewModelsAssocies = new List<Type> { typeof(LesProprietairesViewModel), typeof(LesProprietairesDetailViewModel) },
				IsVisibleModeMobile = true
			});

			mainElements.Add(new ElementNavigationViewModel(mainElements, BaseNavigationVM)
			{
                Libelle = "Établissements",
			    SelectCommand = new MvxAsyncCommand(async () => await SafeExecuteAsync(async () =>
			    {
			        await ApplicationVM.Navigate<LesMeublesViewModel>();
			        return;

				}), null, false),
				IsSelected = (this.GetType() == typeof(LesMeublesViewModel)),
				TypesViewModelsAssocies = new List<Type> { typeof(LesMeublesViewModel), typeof(LesMeublesDetailViewModel) },
				IsVisibleModeMobile = true
			});

			mainElements.Add(new ElementNavigationViewModel(mainElements, BaseNavigationVM)
			{
                Libelle = "Visites",
			    SelectCommand = new MvxAsyncCommand(async () => await SafeExecuteAsync(async () =>
			    {
			        await ApplicationVM.Navigate<LesVisitesViewModel>();
			        return;
				}), null, false),
				IsSelected = (this.GetType() == typeof(LesVisitesViewModel)),
				TypesViewModelsAssocies = new List<Type> { typeof(LesVisitesViewModel), typeof(ResultatVisite2022ViewModel), typeof(ResultatVisiteViewModel) },
				IsVisibleModeMobile = true
			});

			// This list is given to the Facturation entry as its ListeSubMenus, and nothing is
			// added to it here.
			List<(string libelle, IMvxCommand)> subMenus = new();

			// The Facturation entry is hidden in mobile mode and has no associated view model
			// types.
			if (ApplicationVM.AccesFacturation)
				mainElements.Add(new ElementNavigationViewModel(mainElements, this)
				{
					Libelle = "Facturation",
				    ListeSubMenus = subMenus,
                    SelectCommand = new MvxAsyncCommand(async () => await SafeExecuteAsync(async () =>
                    {
                        await ApplicationVM.Navigate<LesFacturesViewModel>();
                        return;
					}), null, false),
					TypesViewModelsAssocies = new List<Type>
				{
				},
					IsVisibleModeMobile = false
				});

			// HasFlag is used because the profile is a flags value, so a profile that combines
			// Administrateur with other bits still gets the Admin menu. A null profile skips the
			// menu entirely.
			if (profil.HasValue && profil.Value.HasFlag(eProfilUtilisateur.Administrateur))
			{
				List<(string libelle, IMvxCommand)> subSubMenus = new();

				subSubMenus.Add(("Organismes", new MvxAsyncCommand(async () => await SafeExecuteAsync(async () =>
				{
				    await ApplicationVM.Navigate<LesOrganismesViewModel>();
				    return;
				}))));

				subSubMenus.Add(("Utilisateurs", new MvxAsyncCommand(async () => await SafeExecuteAsync(async () =>
				{
				    await ApplicationVM.Navigate<LesUtilisateursViewModel>();
				    return;
				}))));

				subSubMenus.Add(("Exports", new MvxAsyncCommand(async () => await SafeExecuteAsync(async () =>
				{
				    await ApplicationVM.Navigate<LesExportsViewModel>();
				    return;
				}))));

                // Statistiques is left out for starter sessions, so the Admin sub-menu then has
                // one item fewer.
                if (!ApplicationViewModel.Instance.Session.isStarter)
                {
                    subSubMenus.Add(("Statistiques", new MvxAsyncCommand(async () => await SafeExecuteAsync(async () =>
					{
						await ApplicationVM.Navigate<LesStatistiquesViewModel>();
						return;
					}))));
				}

				subSubMenus.Add(("Offices de tourisme", new MvxAsyncCommand(async () => await SafeExecuteAsync(async () =>
				{
				    await ApplicationVM.Navigate<LesOfficesViewModel>();
				    return;
				}))));

				subSubMenus.Add(("Territoires", new MvxAsyncCommand(async () => await SafeExecuteAsync(async () =>
				{
				    await ApplicationVM.Navigate<LesTerritoiresViewModel>();
				    return;
				}))));

				subSubMenus.Add(("Codes postaux", new MvxAsyncCommand(async () => await SafeExecuteAsync(async () =>
				{
				    await ApplicationVM.Navigate<LesCodesPostauxViewModel>();
				    return;
				}))));

				subSubMenus.Add(("Communes", new MvxAsyncCommand(async () => await SafeExecuteAsync(async () =>
				{
				    await ApplicationVM.Navigate<LesCommunesViewModel>();
				    return;
				}))));

				subSubMenus.Add(("Pays", new MvxAsyncCommand(async () => await SafeExecuteAsync(async () =>
				{
				    await ApplicationVM.Navigate<LesPaysViewModel>();
				    return;
				}))));

				// The three billing-related admin pages appear only when billing access is on.
				// Each of the three conditions reads the same flag.
				if (ApplicationVM.AccesFacturation)
					subSubMenus.Add(("Produits", new MvxAsyncCommand(async () => await SafeExecuteAsync(async () =>
					{
						await ApplicationVM.Navigate<LesProduitsViewModel>();
						return;
					}))));

				if (ApplicationVM.AccesFacturation)
					subSubMenus.Add(("Produits boutique", new MvxAsyncCommand(async () => await SafeExecuteAsync(async () =>
					{
						await ApplicationVM.Navigate<LesProduitsBoutiqueViewModel>();
						return;
					}))));

				if (ApplicationVM.AccesFacturation)
					subSubMenus.Add(("Grilles tarifaires", new MvxAsyncCommand(async () => await SafeExecuteAsync(async () =>
					{
						await ApplicationVM.Navigate<LesGrillesTarifairesViewModel>();
						return;
					}))));



				// Admin is selected only when none of the entries added before it is selected. For
				// example, if the running type is LesVisitesViewModel, Visites is selected and
				// Admin is not.
				mainElements.Add(new ElementNavigationViewModel(mainElements, this)
				{
					Libelle = "Admin",
				    ListeSubMenus = subSubMenus,
				    TypesViewModelsAssocies = new List<Type> { typeof(LesOrganismesViewModel), typeof(LesUtilisateursViewModel), typeof(LesExportsViewModel), typeof(LesStatistiquesViewModel), typeof(LesOfficesViewModel), typeof(LesTerritoiresViewModel), typeof(LesCodesPostauxViewModel), typeof(LesCommunesViewModel), typeof(LesPaysViewModel), typeof(LesProduitsViewModel), typeof(LesProduitsBoutiqueViewModel), typeof(LesGrillesTarifairesViewModel) },
				    IsSelected = !mainElements.Any(x => x.IsSelected)
				});
			}

			ListeElementNavigation = mainElements;
		}

		/// <summary>
		/// Returns a completed true without saving anything, so callers awaiting it continue
		/// straight away.
		/// </summary>
		public Task<bool> SaveBusiness()
		{
			return Task.FromResult(true);
		}

		public bool IsMaj()
		{
			return false;
		}


		/// <summary>
		/// The icon size is 23 for widths above 1050 and 20 otherwise, so a width of exactly 1050
		/// gives 20.
		/// </summary>
		public int SizeIconSupport => DeviceHelper.Width > 1050 ? 23 : 20;
		protected double widthView { get; private set; }
		protected double heightView { get; private set; }
		/// <summary>
		/// Only stores the allocated size for derived classes; it raises no notification.
		/// </summary>
		public virtual void SizeAllocatedChanged(double width, double height)
		{
			widthView = width;
			heightView = height;
		}
		/// <summary>
		/// Notifies the icon size first, then passes the resize on to the application and to the
		/// hosted page. The null-conditional calls skip a missing target.
		/// </summary>
		public virtual void SizeApplicationChanged()
		{
			RaisePropertyChanged(() => SizeIconSupport);
			ApplicationVM?.SizeApplicationChanged();
			NavigationViewModel?.SizeApplicationChanged();
		}
		/// <summary>
		/// The base version returns an already completed task. Derived classes override it to
		/// reload their own data.
		/// </summary>
		public virtual Task RefreshData()
		{
			return Task.FromResult(true);
		}

		public void OnVisitesChanged()
		{ 
		}

		private ToastConfiguration _ToastConfiguration;
		public ToastConfiguration ToastConfiguration
		{
			get { return _ToastConfiguration; }
			// As with the other setters here, assigning an equal reference raises no notification.
			set
			{
				if (value != _ToastConfiguration)
				{
					SetProperty(ref _ToastConfiguration, value);
				}
			}
		}
		private bool _ToastIsVisible;
		public bool ToastIsVisible
		{
			get { return _ToastIsVisible; }
			set
			{
				if (value != _ToastIsVisible)
				{
					SetProperty(ref _ToastIsVisible, value);
				}
			}
		}
		#endregion

		/// <summary>
		/// A label and command pair for one item of the version menu, consumed by ListeMenuVersion.
		/// </summary>
		public class ElementMenuVersion
		{
			public string Libelle { get; set; }
			public IMvxCommand ClickCommand { get; set; }
		}
	}
}
