/*
 * Content view that, when its calendar control is clicked, shows a new calendar popup through the
 * Rg.Plugins popup navigation stack.
 */
using Rg.Plugins.Popup.Services;
using Jalvoto.Glam.Mobile.Forms.Popup;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesRapports.UC
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UC_LesRapports_Informations : ContentView
    {
        public UC_LesRapports_Informations()
        {
            InitializeComponent();
        }

        private async void Calendar_Clicked(object sender, EventArgs e)
        {
            // Each click pushes a fresh popup instance.
            await PopupNavigation.Instance.PushAsync(new CalendarPopupView());
        }
    }
}
