/*
 * Code-behind for a Xamarin.Forms view whose XAML layout is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LesVisitesView : ContentView
    {
        #region Constructors

        public LesVisitesView()
        {
            // Builds the XAML-declared children, which must exist before anything uses them.
            InitializeComponent();
        }
        #endregion
    }
}
