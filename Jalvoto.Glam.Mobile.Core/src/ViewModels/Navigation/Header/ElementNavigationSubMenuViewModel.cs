/*
 * View model for one entry in a header navigation submenu, holding its label and the command it
 * runs and linked to the top-level element that owns it. A click hides the owner's submenu first
 * and then runs the entry's command. DisableSelectedMenu clears the selection of every top-level
 * element, but only when the owner is not selected.
 */
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using MvvmCross.Commands;
using Microsoft.Maui.Controls;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Header
{
    public class ElementNavigationSubMenuViewModel : BaseViewModel
    {
        /// <summary>
        /// The owning top-level element, passed to the constructor; every method here reads it, so
        /// it must not be null.
        /// </summary>
        ElementNavigationViewModel Parent;
        private string _Libelle;

        public ElementNavigationSubMenuViewModel(ElementNavigationViewModel parent)
        {
            this.Parent = parent;
        }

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

        public IMvxCommand DisableSelectedMenuCommand
        {
            get
            {
                // A new MvxCommand is built on every read of this property.
                return new MvxCommand(DisableSelectedMenu);
            }
        }

        private void DisableSelectedMenu()
        {
            if (Parent.IsSelected == false)
            {
                // Goes through the owner's sibling list, so every top-level element is deselected,
                // including the owner.
                Parent.ListeElementNavigation.ForEach(x =>
                {
                    x.IsSelected = false;
                });
            }
        }

        public IMvxCommand ClickCommand
        {
            get => new MvxCommand(Select);
        }

        private void Select()
        {
            // Setting IsShow on the owner raises IsSubMenuVisible and refreshes the application's
            // menu selection before the entry's own command runs.
            Parent.IsShow = false;
            SelectCommand?.Execute();
        }
    }
}
