/*
 * Hosts a header, a navigation bar and a swappable content view, and adapts the bar's layout to
 * the view's width. The constructor starts in the narrow layout, with the bar wrapped in a
 * horizontal ScrollView. Once the view is sized, width changes are handled by MainPageSizeChanged,
 * which re-parents the bar whenever the width crosses 980. The two sizing helpers set the bar's
 * spacing and record the width they ran at in WidthPage, which the next width check compares
 * against.
 */
using Jalvoto.Glam.Mobile.Core.Helper;
using Jalvoto.Glam.Mobile.Core.ViewModels;
using Jalvoto.Glam.Mobile.Forms.Converters;
using Jalvoto.Glam.Moteur.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Navigation : ContentView
    {
        #region Constantes
        /// <summary>
        /// Width at which a sizing helper last ran; compared with the current width to detect a
        /// crossing of 980.
        /// </summary>
        double WidthPage;
        #endregion //Constantes

        #region Attributs
        View _ContentPage;
        #endregion //Attributs

        #region Accesseurs
        public View ContentPage
        {
            get { return _ContentPage; }
            set
            {
                _ContentPage = value;
                // Assigning also shows the view by making it the Content of the Page element.
                this.Page.Content = _ContentPage;
            }
        }
        #endregion //Accesseurs


        #region Constructeur
        public Navigation()
        {
            InitializeComponent();
            var childsample = NavigationBar;

            // Clearing first leaves NavigationBar with a single parent, the new ScrollView.
            this.ScrollNavBar.Children.Clear();
            var scrollView = new ScrollView()
            {
                Orientation = ScrollOrientation.Horizontal,
                Content = childsample
            };
            this.container.RaiseChild(Header);
            MainPageSizeLess1050();
            ScrollNavBar.Children.Add(scrollView);
        }
        #endregion //Constructeur

        #region Public methodes
        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            // Runs on every size allocation, so the handler is subscribed each time this override
            // is called.
            this.SizeChanged += MainPageSizeChanged;
        }
        #endregion //Public methodes

        #region Private methodes
        private void MainPageSizeChanged(object sender, EventArgs e)
        {
            var childsample = NavigationBar;
            // A rebuild happens only on a crossing: WidthPage 900 with Width 1000 moves the bar
            // out of the scroller.
            if (this.WidthPage < 980 && this.Width > 980 || this.WidthPage > 980 && this.Width < 980)
            {
                this.ScrollNavBar.Children.Clear();
                if(Width > 980)
                {
                    ScrollNavBar.Children.Add(childsample);
                    MainPageSizeMore1050();
                }
                else
                {
                    var scrollView = new ScrollView()
                    {
                        Orientation = ScrollOrientation.Horizontal,
                        Content = childsample
                    };
                    ScrollNavBar.Children.Add(scrollView);
                    MainPageSizeLess1050();
                    HeightNavBar.Height = 120;
                }                
            }
            else
            {
                // Without a crossing only spacing changes: Width 1050 stays above 980 yet falls
                // back to the narrow spacing with a 50 bar height.
                if (Width > 1120)
                {
                    MainPageSizeMore1050();
                }
                else
                {
                    MainPageSizeLess1050();
                    HeightNavBar.Height = 50;
                }

            }

        }

        private void MainPageSizeMore1050()
        {
            ibHome.WidthRequest = 80;
            NavigationBar.Padding = new Thickness(25, 8);
            HeightNavBar.Height = 60;
            // Recording the width here is what lets the next check detect the crossing.
            this.WidthPage = Width;
        }

        private void MainPageSizeLess1050()
        {
            ibHome.WidthRequest = 60;
            NavigationBar.Padding = new Thickness(10, 5);
            this.WidthPage = Width;
        }

        #endregion //Private methodes
    }
}
