/*
 * Content view that loads its XAML layout and opens a new calendar popup on each calendar-button
 * click.
 */
using System;
using Microsoft.Maui.Controls;
using Mopups.Services;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesOrganismes.UC;

public partial class UC_Organisme_Configuration : ContentView
{
	public UC_Organisme_Configuration()
	{
		InitializeComponent();
	}

	private async void SfButton_Calendar_Clicked(object sender, EventArgs e)
	{
		var popup = new Popup.CalendarPopupView();
		// Passing true animates the popup's push onto the Mopups stack.
		await MopupService.Instance.PushAsync(popup, true);
	}
}
