/*
 * Xamarin.Forms view whose calendar button handler opens a calendar popup above the current page.
 */
using Rg.Plugins.Popup.Services;
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesOffices.UC
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UC_LesOffices_Informations : ContentView
    {
        public UC_LesOffices_Informations()
        {
            InitializeComponent();
        }

        private async void Calendar_Clicked(Object sender, EventArgs e)
        {
           // Each click builds a new popup instance and pushes it onto the Rg.Plugins.Popup stack,
           // so repeated taps stack separate popups.
           await PopupNavigation.Instance.PushAsync( new Popup.CalendarPopupView());
        }
    }
}
