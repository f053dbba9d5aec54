/*
 * Icon-font label that opens a calendar popup when tapped, handing the popup's view model a
 * callback that takes a date.
 */
using Jalvoto.Glam.Mobile.Core.ViewModels.PopUp;
using Jalvoto.Glam.Mobile.Forms.Popup;
using Mopups.Services;
using System;

namespace Jalvoto.Glam.Mobile.Forms.Controls;

public class CustomLabelDatePickerIcon : CustomLabelUniconsFont
{
    public CustomLabelDatePickerIcon()
    {
        // The recognizer is attached here, so every instance reacts to taps without extra markup.
        TapGestureRecognizer tapGesture = new TapGestureRecognizer();
        tapGesture.Tapped += TapGestureRecognizer_Tapped;
        GestureRecognizers.Add(tapGesture);
        Text = "\ue8dc"; // \U0001f4c6\ufe0f
    }

    void TapGestureRecognizer_Tapped(object sender, EventArgs e)
    {

        // Each tap builds a new view model and popup, so no state carries over between openings.
        var popupViewModel = new CalendarPopupViewModel(UpdateDateSelected);


        var popup = new CalendarPopupView
        {
            BindingContext = popupViewModel
        };


        // The push is not awaited, so the handler returns before the popup finishes opening.
        MopupService.Instance.PushAsync(popup);
    }

    private void UpdateDateSelected(DateTime Date)
    {
    }
}
