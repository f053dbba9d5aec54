/*
 * Loads the view's XAML layout and, on a calendar click, opens a new calendar popup through
 * Mopups.
 */
using Jalvoto.Glam.Mobile.Forms.Popup;
using Mopups.Services;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesExports;

public partial class LesExportsView : ContentView
{
    public LesExportsView()
    {
        InitializeComponent();
    }

    private async void Calendar_Clicked(object sender, EventArgs e)
    {
        // Each click creates and shows a fresh popup instance.
        await MopupService.Instance.PushAsync(new CalendarPopupView());
    }
}
