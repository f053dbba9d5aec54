/*
 * Bindable button item with text, an enabled state and a click command. Text and IsEnabled notify
 * bindings only when their value changes, while replacing ClickCommand is not announced.
 */
using MvvmCross.Commands;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Base
{
    public class ElementBouton : BaseViewModel
    {
        private string _Text;

        public string Text
        {
            get => _Text;
            set
            {
                if (_Text != value)
                {
                    SetProperty(ref _Text, value);
                    RaisePropertyChanged(() => Text);
                }
            }
        }


        private bool _isEnabled;

        public bool IsEnabled
        {
            get => _isEnabled;
            set
            {
                if (_isEnabled != value)
                {
                    SetProperty(ref _isEnabled, value);
                    RaisePropertyChanged(() => IsEnabled);
                }
            }
        }

        public IMvxCommand ClickCommand { get; set; }
    }
}
