/*
 * Sets up the app at launch and shows a shell as the main page, or shows an error page if any
 * startup step throws.
 */
using System;
using Jalvoto.Glam.Mobile.USOutils;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;

namespace Jalvoto.Glam.Mobile
{
	public partial class App : Application
	{
		public App()
		{
			try
			{
				Syncfusion.Licensing.SyncfusionLicenseProvider.RegisterLicense("SYNCFUSION_LICENSE_KEY");
				DependencyService.Register<MobileResourceDictionary>();
				InitializeComponent();

				VersionTracking.Track();

				var css = new CustomShell();
				css.AfficherCarteStockContenuPalette();
				MainPage = css;
			}
			catch (Exception ex)
			{
				// Shows the message and stack trace on separate lines, so a startup failure is
				// readable on screen.
				MainPage = new USOPage(ex.Message + Environment.NewLine + ex.StackTrace);
			}
		}

		private sealed partial class Closure
		{
			public Closure()
			{
			}
		}
	}
}
