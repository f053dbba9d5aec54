/*
 * Code-behind for a Xamarin.Forms content view whose layout comes from XAML compiled at build
 * time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesMeubles.UC
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UC_LesMeubles_Complements : ContentView
    {
        public UC_LesMeubles_Complements()
        {
            // Builds the view from its XAML, so named elements are unset before this call.
            InitializeComponent();
        }
    }
}
