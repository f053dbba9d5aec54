/*
 * Static helpers for user interaction on top of the MAUI Shell and Mopups: alert, confirm, prompt
 * and action-sheet dialogs with French default button texts, a toast and loading and calendar
 * popups. The toast goes through the shared BaseNavigationViewModel and is hidden after a delay,
 * while the popups are pushed onto the Mopups stack. These helpers act on process-wide state in
 * ApplicationViewModel.Instance and MopupService.Instance, so the shell and view models must
 * already exist when they are called.
 */
using Mopups.Services;
using Jalvoto.Glam.Mobile.Core.Services.Manager;
using Jalvoto.Glam.Mobile.Core.ViewModels;
using Jalvoto.Glam.Mobile.ViewModels.PopUp;
using System.Threading;
using static System.Net.Mime.MediaTypeNames;

namespace Jalvoto.Glam.Mobile.Core.Extension
{
    public static class UserDialogsExtensions
    {
        #region Allert
        static string DEFAULT_CANCEL_TEXT = "Annuler";
        static string DEFAULT_OK_TEXT = "Confirmer";

        public static async Task<bool> ConfirmAsync(string message, string title = null, string okText = null, string cancelText = null, CancellationToken? token = null)
        {
            // An empty cancelText passes null as the cancel button instead of the default, while
            // null falls back to "Annuler". The result is true when the ok button is pressed.
            return await Shell.Current.DisplayAlert(title, message, okText ?? DEFAULT_OK_TEXT, cancelText == "" ? null : (cancelText ?? DEFAULT_CANCEL_TEXT));
        }

        public static async Task<string> PromptAsync(string message, string title = null, string okText = null, string cancelText = null, string placeholderText = null)
        {
            // Unlike ConfirmAsync, an empty cancelText becomes null and then "Annuler" again, so
            // the prompt always shows a cancel button.
            return await Shell.Current.DisplayPromptAsync(title, message, okText ?? DEFAULT_OK_TEXT, (cancelText == "" ? null : cancelText) ?? DEFAULT_CANCEL_TEXT, placeholderText);
        }

        /// <summary>
        /// Prompt called on its message. The MAUI prompt has no action tags, so okActionTag is not used.
        /// </summary>
        public static Task<string> PromptAsync(this string message, string title, string okText = null, string okActionTag = null, string placeholder = null, CancellationToken? token = null)
            => PromptAsync(message, title, okText, cancelText: null, placeholderText: placeholder);

        public static async Task AlertAsync(this string message, string title = null, string okText = null, CancellationToken? token = null)
        {
            // Only one button is shown, labelled "Confirmer" unless okText is given.
            await Shell.Current.DisplayAlert(title, message, okText ?? DEFAULT_OK_TEXT);
        }

        public static async Task<string> ActionSheetAsync(string title, string cancelText, params string[] buttons)
        {
            // Returns the text of the button chosen, or cancelText when the sheet is dismissed.
            return await Shell.Current.DisplayActionSheet(title, cancelText ?? DEFAULT_CANCEL_TEXT, null, buttons);
        }

        public static async Task<bool> ConfirmEnregistrementNavigationAsync()
        {
            // Returns true for "Enregistrer" and false for "Ne pas enregistrer".
            return await UserDialogsExtensions.ConfirmAsync(
                "Voulez-vous enregistrer vos modifications en cours ?",
                "Le formulaire n'a pas été enregistré",
                "Enregistrer",
                "Ne pas enregistrer"
            );
        }

        public static void ConfigUserDialogs()
        {

        }
        #endregion


        #region Toast
        public enum eToastType
        {
            Ok = 1,
            Warning = 2,
            Error = 3,
            Information = 4,
        }

        /// <summary>
        /// Information and any value outside the enum both fall to blue.
        /// </summary>
        public static void Toast(this string message, eToastType toastType = eToastType.Information)
        {
            Color BackgroundColor;
            switch (toastType)
            {
                case eToastType.Ok:
                    BackgroundColor = Colors.Green;
                    break;
                case eToastType.Warning:
                    BackgroundColor = Colors.Orange;
                    break;
                case eToastType.Error:
                    BackgroundColor = Colors.Red;
                    break;
                case eToastType.Information:
                default:
                    BackgroundColor = Colors.Blue;
                    break;
            }

            // The configuration is set before DisableToast runs, because that method reads its
            // Duration.
            ApplicationViewModel.Instance.BaseNavigationViewModel.ToastConfiguration = new(message, BackgroundColor);
            ApplicationViewModel.Instance.BaseNavigationViewModel.ToastIsVisible = true;
            // Not awaited: Toast returns at once, and the hide happens on its own after the delay.
            DisableToast();
        }
        public async static Task DisableToast()
        {
            // Reads the Duration of whichever configuration is current when called, 3000 ms for
            // toasts built by Toast.
            await Task.Delay(ApplicationViewModel.Instance.BaseNavigationViewModel.ToastConfiguration.Duration);
            ApplicationViewModel.Instance.BaseNavigationViewModel.ToastIsVisible = false;
        }
        #endregion


        #region Loading popup
        public static void ShowLoading(string message = "Chargement", Label Label = null)
        {
            // Without a label the given message is shown; with a label the popup receives the
            // label and the fixed text "Chargement".
            if (Label == null)
            {
                // PushAsync is not awaited, so the method can return before the popup is
                // displayed; animation is off.
                MopupService.Instance.PushAsync(new LoadingPopupt(message, null), false);
                return;
            }
            MopupService.Instance.PushAsync(new LoadingPopupt("Chargement", Label), false);
        }

        /// <summary>
        /// Set while PopAllAsync runs so that a second EndingLoading arriving meanwhile skips
        /// instead of popping the same stack; finally clears it even if popping throws.
        /// </summary>
        static bool _closePopupBusy = false;
        public static async Task EndingLoading()
        {
            // Pops every popup on the stack, not only the loading one, and swallows any exception,
            // so callers never see a failure to close.
            try
            {
                if (MopupService.Instance.PopupStack.Count > 0 && !_closePopupBusy == true)
                {
                    _closePopupBusy = true;
                    try
                    {
                        await MopupService.Instance.PopAllAsync(false);
                    }
                    finally
                    {
                        _closePopupBusy = false;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        
        #endregion

        #region Calendar popup
        public static void ShowCalendar(Action<DateTime> action = null, DateTime? Date = null)
        {
            MopupService.Instance.PushAsync(new CalendarPopup(action, Date));
        }
        #endregion
    }
}
