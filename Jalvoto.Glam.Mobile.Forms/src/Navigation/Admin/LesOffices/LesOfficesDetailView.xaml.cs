/*
 * Code-behind for a Xamarin.Forms view whose layout comes from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesOffices
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LesOfficesDetailView : ContentView
    {
        public LesOfficesDetailView()
        {
            // Loads the XAML-declared layout; named elements stay null before this call.
            InitializeComponent();
        }
    }
}
