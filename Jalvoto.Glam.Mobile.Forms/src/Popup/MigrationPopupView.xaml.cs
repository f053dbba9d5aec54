/*
 * Popup page offering two choices: one click handler opens the migration web page in an external
 * app, and the other closes the popup by popping the top entry from the popup navigation stack.
 */
namespace Jalvoto.Glam.Mobile.Forms.Popup
{
    using System;
    using Rg.Plugins.Popup.Pages;
    using Xamarin.Essentials;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MigrationPopupView : PopupPage
    {
        private const string MigrationUrl = "https://support.example/migration/";

        public MigrationPopupView()
        {
            InitializeComponent();
            // Clearing Animation shows and hides the popup without transition animation.
            Animation = null;
        }

        private static async void OnTelechargerClicked(object sender, EventArgs e)
        {
            // The returned success flag is ignored, so nothing happens if no app can open the
            // link.
            await Launcher.TryOpenAsync(MigrationUrl);
        }

        private static void OnPlusTardClicked(object sender, EventArgs e)
        {
            // The pop runs on the main thread, and it removes whichever popup is currently on top.
            Device.BeginInvokeOnMainThread(async () => await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync());
        }
    }
}
