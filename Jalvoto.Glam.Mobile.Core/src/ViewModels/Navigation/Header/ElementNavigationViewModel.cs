/*
 * View model for one top-level header navigation element that shares a list of sibling elements
 * and may own a submenu. A click makes this element the only shown and selected one, or toggles it
 * off, and then runs its SelectCommand. Changes to IsShow and IsSelected raise IsSubMenuVisible
 * and ask the application navigation view model to refresh its menu selection. Assigning
 * ListeSubMenus rebuilds the submenu entry view models, and each entry keeps this element as its
 * owner.
 */
using Jalvoto.Glam.Mobile.Core.Helpers;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using MvvmCross.Commands;
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Maui.Controls;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Header
{
    public class ElementNavigationViewModel : BaseViewModel
    {
        /// <summary>
        /// Sibling elements, this one included, shared by every element built from the same list;
        /// only the two-argument constructor sets it, and Select and DisableSelectedMenu go through
        /// it.
        /// </summary>
        public readonly List<ElementNavigationViewModel> ListeElementNavigation;
        IBaseViewModel Parent;
        public List<Type> TypesViewModelsAssocies { get; set; } = new List<Type>();

        public ElementNavigationViewModel()
        {

        }

        public ElementNavigationViewModel(List<ElementNavigationViewModel> listeElementNavigation, IBaseViewModel parent)
        {
            this.ListeElementNavigation = listeElementNavigation;
            this.ListeElementNavigationSubMenu = new List<ElementNavigationSubMenuViewModel>();
            this.Parent = parent;
        }

        private string _Libelle;
        public string Libelle
        {
            get => _Libelle;
            set
            {
                if (_Libelle != value)
                {
                    SetProperty(ref _Libelle, value);
                }
            }
        }

        private bool _IsShow;
        /// <summary>
        /// The IsSubMenuVisible notification and the menu refresh run on every assignment, even
        /// when the value does not change.
        /// </summary>
        public bool IsShow
        {
            get => _IsShow;
            set
            {
                SetProperty(ref _IsShow, value);
                RaisePropertyChanged<bool>(() => IsSubMenuVisible);
                ApplicationViewModel.Instance.BaseNavigationViewModel?.UpdateMenuSelected();
            }
        }

        private bool _IsSelected;
        public bool IsSelected
        {
            get => _IsSelected;
            set
            {
                SetProperty(ref _IsSelected, value);
                RaisePropertyChanged<bool>(() => IsSubMenuVisible);
                ApplicationViewModel.Instance.BaseNavigationViewModel?.UpdateMenuSelected();
            }
        }

        IMvxCommand _SelectCommand;
        public IMvxCommand SelectCommand
        {
            get => _SelectCommand;
            set
            {
                if (_SelectCommand != value)
                {
                    SetProperty(ref _SelectCommand, value);
                }
            }
        }
        public IMvxCommand ClickCommand
        {
            get => new MvxCommand(Select);
        }

        /// <summary>
        /// Toggles this element, for example: A is shown and B is clicked, so A is hidden and
        /// deselected and B becomes shown and selected; a second click on B hides and deselects it.
        /// SelectCommand runs in both cases.
        /// </summary>
        private void Select()
        {
            // Siblings are cleared first, so after this call at most this element is shown.
            ListeElementNavigation.Where(x => x != this).ToList().ForEach(x =>
            {
                x.IsSelected = false;
                x.IsShow = false;
            });
            if (IsShow == false)
            {
                IsShow = true;
                IsSelected = true;
            }
            else
            {
                IsShow = false;
                IsSelected = false;
            }
            SelectCommand?.Execute();
        }

        public IMvxCommand DisableSelectedMenuCommand
        {
            get
            {
                return new MvxCommand(DisableSelectedMenu);
            }
        }

        /// <summary>
        /// Acts only while this element is not selected, and then clears both flags on every
        /// element in the shared list, this one included.
        /// </summary>
        private void DisableSelectedMenu()
        {
            if (IsSelected == false)
            {
                ListeElementNavigation.ForEach(x =>
                {
                    x.IsSelected = x.IsShow = false;
                });
            }
        }

        public bool HasSubMenus => ListeElementNavigationSubMenu != null && ListeElementNavigationSubMenu.Any();

        private List<ElementNavigationSubMenuViewModel> _ListeElementNavigationSubMenu;
        public List<ElementNavigationSubMenuViewModel> ListeElementNavigationSubMenu
        {
            get => _ListeElementNavigationSubMenu;
            set
            {
                if (_ListeElementNavigationSubMenu != value)
                {
                    SetProperty(ref _ListeElementNavigationSubMenu, value);
                }
            }
        }

        private List<(string libelle, IMvxCommand command)> _ListeSubMenus;
        public List<(string libelle, IMvxCommand command)> ListeSubMenus
        {
            get => _ListeSubMenus;
            set
            {
                if (_ListeSubMenus != value)
                {
                    SetProperty(ref _ListeSubMenus, value);
                    // A new list instance rebuilds the entries from its (label, command) pairs,
                    // with this element as each entry's owner; assigning the same instance again
                    // leaves the entries as they are.
                    this.ListeElementNavigationSubMenu = new List<ElementNavigationSubMenuViewModel>();
                    this.ListeSubMenus.ForEach(x =>
                    {
                        ListeElementNavigationSubMenu.Add(
                            new ElementNavigationSubMenuViewModel(this)
                            {
                                Libelle = x.libelle,
                                SelectCommand = x.command
                            });
                    });
                }
            }
        }
        private StackOrientation _orientation;
        public StackOrientation OrientationSubMenu
        {
            get
            {
                // The result depends only on the device width, not on the backing field: a width
                // of 1024 gives Vertical and 800 gives Horizontal.
                return DeviceHelper.Width > 980d ? StackOrientation.Vertical : StackOrientation.Horizontal;
            }
            set
            {
                if (DeviceHelper.Width > 980d)
                    SetProperty(ref _orientation, StackOrientation.Vertical);
                else
                    SetProperty(ref _orientation, StackOrientation.Horizontal);
            }
        }

        /// <summary>
        /// A shared static element built with the parameterless constructor, so it has no sibling
        /// list or submenu list until the setter replaces it.
        /// </summary>
        private static ElementNavigationViewModel _Instance = new ElementNavigationViewModel();
        public static ElementNavigationViewModel Instance
        {
            get => _Instance;
            set
            {
                if (_Instance != value)
                {
                    _Instance = value;
                }
            }
        }

        public void SizeApplicationChanged()
        {
            // The setter ignores the value passed and recomputes the orientation from the width.
            // The explicit notification then makes bindings reread the getter even when
            // SetProperty saw no change.
            OrientationSubMenu = StackOrientation.Vertical;
            RaisePropertyChanged<StackOrientation>(() => OrientationSubMenu);
        }

        /// <summary>
        /// All three conditions must hold, so a selected element with no submenu entries never
        /// shows a submenu.
        /// </summary>
        public bool IsSubMenuVisible => HasSubMenus && IsSelected && IsShow;

        /// <summary>
        /// Needs a connected user. In local mode IsVisibleModeMobile must also be true; otherwise a
        /// connected user is enough.
        /// </summary>
        public bool IsVisible => ApplicationViewModel.Instance.UtilisateurConnecte && ((IsVisibleModeMobile && ApplicationViewModel.Instance.IsLocal) || !ApplicationViewModel.Instance.IsLocal);

        bool _IsVisibleModeMobile;
        public bool IsVisibleModeMobile
        {
            get { return _IsVisibleModeMobile; }
            set
            {
                SetProperty(ref _IsVisibleModeMobile, value);
            }
        }
    }
}
