/*
 * Bindable tab item used by the base view model's tab strip, holding a label, a selected state, an
 * enabled state and a selection command. Each setter ignores an unchanged value and otherwise
 * notifies the view. Clearing EstSelectionne on every tab therefore raises events only for tabs
 * whose state actually flips. SelectionCommand is a plain property.
 */
using MvvmCross.Commands;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Base
{
    public class ElementOnglet : BaseViewModel
    {
        private string _Libelle;

        public string Libelle
        {
            get => _Libelle;
            set
            {
                if (_Libelle != value)
                {
                    SetProperty(ref _Libelle, value);
                    RaisePropertyChanged(() => Libelle);
                }
            }
        }

        private bool _EstSelectionne;

        public bool EstSelectionne
        {
            get => _EstSelectionne;
            set
            {
                if (_EstSelectionne != value)
                {
                    SetProperty(ref _EstSelectionne, value);
                    RaisePropertyChanged(() => EstSelectionne);
                }
            }
        }

        private bool _isEnabled;

        public bool isEnabled
        {
            get => _isEnabled;
            set
            {
                if (_isEnabled != value)
                {
                    SetProperty(ref _isEnabled, value);
                    RaisePropertyChanged(() => isEnabled);
                }
            }
        }
        public IMvxCommand SelectionCommand { get; set; }
    }
}
