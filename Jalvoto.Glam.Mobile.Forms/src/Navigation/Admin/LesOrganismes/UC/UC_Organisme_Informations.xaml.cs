/*
 * A XAML-compiled content view whose calendar button opens a fresh calendar popup over the current
 * page.
 */
using Jalvoto.Glam.Mobile.Forms.Popup;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesOrganismes.UC
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UC_Organisme_Informations : ContentView
    {
        public UC_Organisme_Informations()
        {
            // Loads the controls declared in the XAML, including the button wired to the handler
            // below.
            InitializeComponent();
        }
        private async void SfButton_Calendar_Clicked(object sender, System.EventArgs e)
        {
            PopupPage pagePopupCalendar = new CalendarPopupView();
            // Each click pushes a new instance onto the shared popup stack.
            await PopupNavigation.Instance.PushAsync(pagePopupCalendar);
        }
    }
}
