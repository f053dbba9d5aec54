/*
 * Content view whose click handler shows a new CalendarPopupView through the shared
 * Rg.Plugins.Popup navigation service.
 */
using System;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Jalvoto.Glam.Mobile.Forms.Popup;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesReclamations.UC
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UC_Informations : ContentView
    {
        public UC_Informations()
        {
            // Loads the compiled XAML layout, so it must run before any element defined there is
            // used.
            InitializeComponent();
        }


        #region EVENTS HANDLER


        /// <summary>
        /// Declared async void to match the event handler signature while awaiting the popup push.
        /// </summary>
        private async void Calendar_Clicked(object sender, EventArgs e)
        {
            await PopupNavigation.Instance.PushAsync(new CalendarPopupView());
        }

        #endregion
    }
}
