/*
 * Code-behind for a XAML content view whose calendar button opens a new calendar popup through the
 * Rg.Plugins.Popup navigation stack.
 */
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesOrganismes.UC
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UC_Organisme_Modeles : ContentView
    {
        public UC_Organisme_Modeles()
        {
            InitializeComponent();
        }

        private async void SfButton_Calendar_Clicked(object sender, EventArgs e)
        {
            var calendarPopup = new Popup.CalendarPopupView();
            // The true argument asks the popup service to animate the popup as it appears.
            await PopupNavigation.Instance.PushAsync(calendarPopup, true);
        }
    }
}
