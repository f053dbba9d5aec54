/*
 * A Xamarin.Forms view that opens a new calendar popup through the Rg.Plugins.Popup navigation
 * stack when its calendar control is clicked.
 */
using System;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesReclamations
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LesReclamationsView : ContentView
    {
        public LesReclamationsView()
        {
            InitializeComponent();
        }

        private async void Calendar_Clicked(object sender, EventArgs e)
        {
            // Each click creates a fresh popup instance, and the true argument animates its
            // appearance.
            await PopupNavigation.Instance.PushAsync(new Popup.CalendarPopupView(), true);
        }
    }
}
