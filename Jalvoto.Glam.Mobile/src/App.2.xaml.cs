using Microsoft.Windows.ApplicationModel.Resources;
using Microsoft.Windows.Globalization;
using Microsoft.Windows.Management.Deployment;
using Serilog;
using Sentry;
using Jalvoto.Glam.Mobile.Forms;

namespace Jalvoto.Glam.Mobile
{
    public partial class App : global::Microsoft.Maui.Controls.Application
    {
        public App()
        {
            InitializeComponent();
        }

        protected override Window CreateWindow(IActivationState? activationState)
        {
            Glam.Mobile.Classes.SyncFusionConfig.SetLicense();
            DependencyService.Register<MockDataStore>();

            var window = base.CreateWindow(activationState);

            // Always get full "Minimum" size and start centered.
            double width = 0, height = 0;
            double x = 0, y = 0;
            int maxAttempts = 20;
            int attempt = 0;

            while (attempt < maxAttempts)
            {
                width = window.MinimumWidth > 0 ? window.MinimumWidth : window.Width;
                height = window.MinimumHeight > 0 ? window.MinimumHeight : window.Height;

                if (width <= 0 || height <= 0)
                {
                    attempt++;
                    continue;
                }

                // Persisted X/Y still allowed
                x = Preferences.Get("Mobile_WindowX", -1.0);
                y = Preferences.Get("Mobile_WindowY", -1.0);

                if (x == -1 || y == -1)
                {
                    Rect rect = DeviceDisplay.Current.MainDisplayInfo.VisibleBounds;

                    if (rect.Width > 0 &&
                        rect.Height > 0 &&
                        !double.IsNaN(rect.Width) &&
                        !double.IsNaN(rect.Height))
                    {
                        x = (rect.Width - width) / 2.0;
                        y = (rect.Height - height) / 2.0;
                        break;
                    }
                }

                attempt++;
                Thread.Sleep(20);
            }

            window.Width = width;
            window.Height = height;
            window.X = x;
            window.Y = y;

            window.WindowStateChanged += (unuser, e) =>
            {
                if (e.NewWindowState == WindowState.Minimized)
                {
                    Mobile.Forms.AccueilProcess.IsActiveWindow = false;
                }
            };

            window.Activated += (Object? sender, EventArgs e) =>
            {
                if (Mobile.Forms.AccueilProcess.IsActiveWindow == null)
                {
                    Forms.AccueilProcess.IsActiveWindow = false;
                }

                Forms.AccueilProcess.IsActiveWindow = true;
            };

            window.Destroying += (unuser, e) =>
            {
                try
                {
                    Preferences.Set("Mobile_WindowX", window.X);
                    Preferences.Set("Mobile_WindowY", window.Y);
                    Preferences.Set("Mobile_LastWidth", window.Width);
                    Preferences.Set("Mobile_LastHeight", window.Height);

                    AccueilProcess.Synchroniser(Forms.AccueilProcess.ModeDeTravail, false);

#if DEBUG
                    if (AccueilProcess.LesEnregistrements.EnvironnementDeTravail == Environnements.Recette)
                    {
                        AccueilProcess.MyServer.SQLSERVER.Database.ExecuteSqlCommand("UPDATE SQLGLAM.dbo.TBLEXPERTCONNEXION SET enCours = 0 WHERE CONNEXIONID = @p0",
                            AccueilProcess.LesEnregistrements.ConnexionID);
                    }
#endif
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                }
            };

            return window;
        }
    }
}
