/*
 * Content view whose calendar button opens a new CalendarPopupView as a popup through the shared
 * Rg.Plugins.Popup navigation stack; the view keeps no state.
 */
using Jalvoto.Glam.Mobile.Forms.Popup;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesOrganismes.UC
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UC_Organisme_Configuration : ContentView
    {
        public UC_Organisme_Configuration()
        {
            // Loads the compiled XAML, so named elements exist only after this call.
            InitializeComponent();
        }

        private async void SfButton_Calendar_Clicked(object sender, EventArgs e)
        {
            // A fresh popup is built on each click, so nothing carries over between openings.
            CalendarPopupView calendar = new CalendarPopupView();
            await PopupNavigation.Instance.PushAsync(calendar);
        }
    }
}
