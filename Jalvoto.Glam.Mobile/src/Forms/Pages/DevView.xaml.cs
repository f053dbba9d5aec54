/*
 * Content view whose button click makes a date picker from its markup visible.
 */
using System;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace Jalvoto.Glam.Mobile.Forms.Pages;

public partial class DevView : ContentView
{
	public DevView()
	{
        InitializeComponent();
	}

    private void pickerButton_Clicked(object sender, EventArgs e)
    {
        // Only shows the picker; this class never hides it again.
        datePicker.IsVisible = true;
    }
}
