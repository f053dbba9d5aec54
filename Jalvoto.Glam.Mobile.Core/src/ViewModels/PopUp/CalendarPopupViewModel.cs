/*
 * Backs a date-picking popup. The popup starts on tomorrow's date, and choosing any different date
 * sets IsPopUpVisible to false. Validating passes the chosen date to the caller's callback when
 * one is set, then closes the top popup page.
 */
using Acr.UserDialogs;
using MvvmCross.Commands;
using Rg.Plugins.Popup.Services;
using System;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.PopUp
{
    public class CalendarPopupViewModel : Base.BaseViewModel
    {
        /// <summary>
        /// Action à appliquer lorsque la date est saisie
        /// </summary>
        private Action<DateTime> Action;

        /// <summary>
        /// Nullable so the setter can tell the first assignment apart, but Valider only calls back
        /// when a value is present.
        /// </summary>
        private DateTime? _DateClicked;

        public DateTime? DateClicked
        {
            get
            {
                return _DateClicked;
            }
            set
            {
                if (_DateClicked != value)
                {
                    // Any change of date hides the popup flag before the new value is stored and
                    // notified.
                    IsPopUpVisible = false;
                    SetProperty(ref _DateClicked, value);
                }
                            }
        }
        private bool _IsPopUpVisible;
        public bool IsPopUpVisible
        {
            get
            {
               
                return _IsPopUpVisible;
            }
            
            set
            {
                if (_IsPopUpVisible != value)
                {
                    SetProperty(ref _IsPopUpVisible, value);
                }
            }
        }

        /// <summary>
        /// Constructeur de la classe.
        /// </summary>
        public CalendarPopupViewModel(Action<DateTime> action)
        {
            // The next line changes DateClicked from null, so it goes through the setter and sets
            // this flag back to false.
            IsPopUpVisible = true;
            // Tomorrow is computed from the device's local date, for example the day after today
            // at midnight.
            DateClicked = DateTime.Today.AddDays(1);
            Action = action;
        }

        /// <summary>
        /// Valider la saisie
        /// </summary>
        public IMvxCommand ValiderCommand
        {
            get
            {
                return new MvxCommand(Valider);
            }
        }

        /// <summary>
        /// Action à effectuer de la saisie de la date
        /// </summary>
        private async void Valider()
        {
            // With no date the callback is skipped, yet the popup is still closed below.
            if (DateClicked.HasValue)
            {
                Action.Invoke(DateClicked.Value);
            }
            // Runs after the callback, as an async void command, so exceptions here are not
            // returned to the command's caller.
            await PopupNavigation.Instance.PopAsync(true);
        }
    }
}
