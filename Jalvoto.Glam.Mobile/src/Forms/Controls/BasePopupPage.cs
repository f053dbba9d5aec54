/*
 * Modal popup page base that pads its content by device type, 20 on phones and 50 on every other
 * idiom, and raises Closing when the page disappears, before the base disappearing logic runs.
 */
using System;
using Microsoft.Maui;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;
using Mopups.Pages;

namespace Jalvoto.Glam.Mobile.Forms.Controls;

public class BasePopupPage : PopupPage
{
    public BasePopupPage()
    {
        if (DeviceInfo.Idiom == DeviceIdiom.Phone)
        {
            Padding = new Thickness(20);
        }
        else
        {
            Padding = new Thickness(50);
        }
    }

    public event EventHandler Closing;

    protected override bool OnBackgroundClicked() => true;

    protected override void OnDisappearing()
    {
        Closing?.Invoke(this, EventArgs.Empty);
        base.OnDisappearing();
    }
}
