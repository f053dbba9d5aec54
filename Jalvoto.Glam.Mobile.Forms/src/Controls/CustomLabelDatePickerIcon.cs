/*
 * Unicons icon label that opens a calendar popup when tapped, handing UpdateDateSelected to the
 * popup's view model.
 */
using System;

using Xamarin.Forms;
using Jalvoto.Glam.Mobile.Core.ViewModels.PopUp;
using System.Runtime;
using Jalvoto.Glam.Mobile.Forms.Popup;
using Rg.Plugins.Popup.Services;

namespace Jalvoto.Glam.Mobile.Forms.Controls
{
    public class CustomLabelDatePickerIcon : CustomLabelUniconsFont
    {
        public CustomLabelDatePickerIcon()
        {
            // The tap recognizer is registered once in the constructor, on top of the hover effect
            // the base constructor installed.
            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += TapGestureRecognizer_Tapped;
            GestureRecognizers.Add(tapGestureRecognizer);
            Text = "\ue8dc";
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            var Calendar = new CalendarPopupViewModel(UpdateDateSelected);
            var CalendarPopup = new CalendarPopupView{ BindingContext = Calendar};
            // The popup push is started without awaiting, so the handler returns before the push
            // completes.
            PopupNavigation.Instance.PushAsync(CalendarPopup);
        }

        private void UpdateDateSelected(DateTime Date)
        {
        }
    }
}
