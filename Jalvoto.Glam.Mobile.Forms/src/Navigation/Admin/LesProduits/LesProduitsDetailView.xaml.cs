/*
 * Code-behind for a Xamarin.Forms ContentView whose XAML is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesProduits
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LesProduitsDetailView : ContentView
    {
        #region constructeurs

        public LesProduitsDetailView()
        {
            // Creates the controls declared in the XAML, so they exist only after this call.
            InitializeComponent();
        }

        #endregion
    }
}
