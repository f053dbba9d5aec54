/*
 * Content view whose calendar button handler opens a calendar popup over the current page.
 */
using Jalvoto.Glam.Mobile.Forms.Popup;
using Mopups.Pages;
using Mopups.Services;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesOffices.UC;

public partial class UC_LesOffices_Informations : ContentView
{
	public UC_LesOffices_Informations()
	{
		InitializeComponent();
	}


	private async void Calendar_Clicked(object sender, EventArgs e)
	{
		// Each click creates a new popup and pushes it onto the Mopups stack.
		await MopupService.Instance.PushAsync(new CalendarPopupView());
	}
}
