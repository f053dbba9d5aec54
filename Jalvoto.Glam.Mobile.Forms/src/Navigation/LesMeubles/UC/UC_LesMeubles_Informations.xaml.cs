/*
 * A XAML-compiled view whose calendar click handler opens a calendar popup.
 */
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesMeubles.UC
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UC_LesMeubles_Informations : ContentView
    {
        public UC_LesMeubles_Informations()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Async void suits an event handler, but exceptions from the push are not returned to the
        /// caller.
        /// </summary>
        private async void Calendar_Clicked(object sender, EventArgs e)
        {
            // The true argument animates the push; each click creates a new popup.
            await PopupNavigation.Instance.PushAsync(new Popup.CalendarPopupView(), true);

        }
    }
}
