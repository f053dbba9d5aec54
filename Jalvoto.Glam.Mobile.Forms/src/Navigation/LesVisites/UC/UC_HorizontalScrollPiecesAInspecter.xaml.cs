/*
 * A content view whose click handlers scroll its HorizontalScroll view sideways by a fixed 400
 * units, with animation, keeping the vertical offset.
 */
using Jalvoto.Glam.Mobile.Forms.Controls;
using Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.VueModeles;
using Jalvoto.Glam.Models.DTO.Composants;
using Jalvoto.Glam.Models.VueModeles;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UC_HorizontalScrollPiecesAInspecter : ContentView
    {
        #region Constructeur
        public UC_HorizontalScrollPiecesAInspecter()
        {
            InitializeComponent();
        }
        #endregion

        #region Méthodes
        private void ScrollLeft_Clicked(object sender, System.EventArgs e)
        {
            // The call is not awaited, so a quick second click reads ScrollX partway through the
            // animation; from ScrollX 100 the target is -300.
            HorizontalScroll.ScrollToAsync(HorizontalScroll.ScrollX - 400, HorizontalScroll.ScrollY, true);
        }

        private void ScrollRight_Clicked(object sender, System.EventArgs e)
        {
            // This mirrors the left scroll, so from ScrollX 100 the target is 500.
            HorizontalScroll.ScrollToAsync(HorizontalScroll.ScrollX + 400, HorizontalScroll.ScrollY, true);
        }
        #endregion
    }
}
