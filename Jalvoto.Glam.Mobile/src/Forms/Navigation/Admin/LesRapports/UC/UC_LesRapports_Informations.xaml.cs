/*
 * A content view whose calendar button opens a calendar popup over the page through the shared
 * Mopups service.
 */
using Mopups.Services;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesRapports.UC;

public partial class UC_LesRapports_Informations : ContentView
{
    public UC_LesRapports_Informations()
    {
        InitializeComponent();
    }
    private async void Calendar_Clicked(object sender, EventArgs e)
    {
        // Passing true animates the popup's appearance.
        await MopupService.Instance.PushAsync(new Popup.CalendarPopupView(), true);
    }
}
