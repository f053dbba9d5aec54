/*
 * Represents one button of a view's button bar, as built by InitBoutons, with its text, enabled
 * state and command. Text and IsEnabled notify the view only when their value actually changes.
 * ClickCommand is a plain property that is set at creation and raises no notification.
 */
using MvvmCross.Commands;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Base
{
    public class ElementBouton : BaseViewModel
    {
        #region Libelle
        string _Text;
        public string Text
        {
            get
            {
                return _Text;
            }

            set
            {
                if (_Text != value)
                {
                    SetProperty(ref _Text, value);
                    RaisePropertyChanged(() => Text);
                }
            }
        }
        #endregion
        #region Command
        public IMvxCommand ClickCommand { get; set; }
        #endregion
        #region En service
        bool _isEnabled;
        public bool IsEnabled
        {
            get
            {
                return _isEnabled;
            }

            set
            {
                if (_isEnabled != value)
                {
                    SetProperty(ref _isEnabled, value);
                    RaisePropertyChanged(() => IsEnabled);
                }
            }
        }
        #endregion
    }
}
