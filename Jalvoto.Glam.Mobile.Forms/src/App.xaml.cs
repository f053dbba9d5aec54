/*
 * Sets up the Forms application: it configures user dialogs after loading its XAML, and on start
 * it pushes an animated migration popup over the main page.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Jalvoto.Glam.Mobile.Core.Extension;
using Rg.Plugins.Popup.Services;
using Jalvoto.Glam.Mobile.Forms.Popup;

namespace Jalvoto.Glam.Mobile.Forms
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FormsApp : Application
	{
		public FormsApp ()
		{
			InitializeComponent();
			UserDialogsExtensions.ConfigUserDialogs();
        }

		protected override void OnStart ()
		{
			// Handle when your app starts
			MainPage.Title = "test";
			// Queued on the main thread because popup navigation touches the UI, so OnStart
			// returns before the popup appears.
			Device.BeginInvokeOnMainThread(async () => {
				await PopupNavigation.Instance.PushAsync(new MigrationPopupView(), true);
			});
		}

		protected override void OnSleep ()
		{
			// Handle when your app sleeps
		}

		protected override void OnResume ()
		{
			// Handle when your app resumes
		}
	}
}
