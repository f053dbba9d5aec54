/*
 * Content view whose calendar button shows a calendar popup through the Mopups popup service.
 */
using Jalvoto.Glam.Mobile.Forms.Converters;
using Jalvoto.Glam.Mobile.Forms.Navigation;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesOrganismes.UC;

public partial class UC_Organisme_Modeles : ContentView
{
    public UC_Organisme_Modeles()
    {
        InitializeComponent();
    }
    
    private async void SfButton_Calendar_Clicked(object sender, EventArgs e)
    {
        // Each click builds a new popup instance rather than reusing one.
        var popup = new Popup.CalendarPopupView();
        await Mopups.Services.MopupService.Instance.PushAsync(popup);
    }
}
