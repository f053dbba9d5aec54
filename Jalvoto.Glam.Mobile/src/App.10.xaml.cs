/*
 * Builds the app's window around the shell and publishes the window's inner size, less margins,
 * through two static fields that other code can read.
 */
namespace Jalvoto.Glam.Mobile
{
    public partial class App : Microsoft.Maui.Controls.Application
    {
        public App(MainActivity mainActivity)
        {
            InitializeComponent();
        }

        /// <summary>
        /// Holds 500 until CreateWindow overwrites it with the window width minus margins.
        /// </summary>
        public static double TailleFenetreLargeur = 500;

        public static double TailleFenetreHauteur = 500;

        protected override Window CreateWindow(IActivationState? activationState)
        {
            double marge = 40;
            double largeur = 600;

            double hauteur = 1000;

            // Margins are taken from both sides: 600 - 2 * 40 = 520, and the height becomes 1000 -
            // 80 = 920.
            App.TailleFenetreLargeur = largeur - 2 * marge;

            App.TailleFenetreHauteur = hauteur - 2 * marge;

            double x = 0;

            double y = 0;

            // The window opens at the top-left corner. It can widen to 800, but its height cannot
            // grow past 1000.
            return new Window(new AppShell())
            {
                Width = largeur,

                Height = hauteur,

                X = x,

                Y = y,

                MinimumWidth = 650,

                MinimumHeight = 600,

                MaximumWidth = largeur + 200,

                MaximumHeight = hauteur,
            };
        }

        private sealed class EmptyState
        {
            public EmptyState()
            {
            }
        }
    }
}
