/*
 * Displays an admin view built from compiled XAML whose calendar click handler pushes a new
 * calendar popup onto the Rg.Plugins.Popup navigation stack.
 */
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesExports
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LesExportsView : ContentView
    {
        public LesExportsView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Event handlers must return void, so this one is async void, and exceptions from
        /// PushAsync are not returned to the caller.
        /// </summary>
        async void Calendar_Clicked(System.Object sender, System.EventArgs e)
        {
            await PopupNavigation.Instance.PushAsync(new Jalvoto.Glam.Mobile.Forms.Popup.CalendarPopupView());
        }
    }
}
