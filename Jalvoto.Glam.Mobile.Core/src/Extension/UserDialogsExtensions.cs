/*
 * Wraps Acr.UserDialogs with French defaults. Confirm prompts fall back to Annuler and Confirmer
 * as button texts. A preset prompt asks whether to save pending changes. Toasts get a background
 * colour chosen by their kind.
 */
using Acr.UserDialogs;
using MvvmCross;
using System;
using System.Threading.Tasks;

namespace Jalvoto.Glam.Mobile.Core.Extension
{
    public class UserDialogsExtensions
    {
        public enum eToastType
        {
            /// <summary>
            /// Numbering starts at 1, so default(eToastType) is 0 and matches no named member.
            /// </summary>
            Ok = 1,
            Warning,
            Error,
            Information,
        }
        /// <summary>
        /// These texts serve as fallbacks in ConfirmAsync. ConfigUserDialogs copies them into the
        /// library-wide ConfirmConfig, so prompts built outside this class get them only after it
        /// has run.
        /// </summary>
        private static string DEFAULT_CANCEL_TEXT = "Annuler";
        private static string DEFAULT_OK_TEXT = "Confirmer";

        public static async Task<bool> ConfirmAsync(string message, string title = null, string okText = null, string cancelText = null, System.Threading.CancellationToken? token = null)
        {
            return await UserDialogs.Instance.ConfirmAsync(message, title, okText ?? DEFAULT_OK_TEXT, cancelText ?? DEFAULT_CANCEL_TEXT,token);
        }

        public static async Task<bool> ConfirmEnregistrementNavigationAsync()
        {
            // Returns true when the user picks Enregistrer, which is passed as the ok button.
            return await ConfirmAsync("Voulez-vous enregistrer vos modifications en cours ?", "Le formulaire n'a pas été enregistré", "Enregistrer", "Ne pas enregistrer");
        }

        public static void ConfigUserDialogs()
        {
            ConfirmConfig.DefaultCancelText = DEFAULT_CANCEL_TEXT;
            ConfirmConfig.DefaultOkText = DEFAULT_OK_TEXT;
        }

        public static void Toast(string message, eToastType toastType = eToastType.Information)
        {
            System.Drawing.Color bgColor;
            switch (toastType)
            {
                case eToastType.Ok:
                    bgColor = System.Drawing.Color.Green;
                    break;
                case eToastType.Warning:
                    bgColor = System.Drawing.Color.Orange;
                    break;
                case eToastType.Error:
                    bgColor = System.Drawing.Color.Red;
                    break;
                // default is placed before Information, so any value outside the enum, such as 0,
                // also gets light grey.
                default:
                case eToastType.Information:
                    bgColor = System.Drawing.Color.LightGray;
                    break;
            }

            ToastConfig toastConfig = new ToastConfig(message) { BackgroundColor = bgColor };
            UserDialogs.Instance.Toast(toastConfig);
        }
    }
}
