/*
 * Code-behind for a Xamarin.Forms content view whose layout is declared in XAML compiled at build
 * time.
 */
using Xamarin.Forms.Xaml;
using Jalvoto.Glam.Mobile.Forms.Navigation.Facturation.UC;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.Facturation
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LesFacturesView : Xamarin.Forms.ContentView
    {
        public LesFacturesView()
        {
            // Builds the XAML-declared children; named elements stay unset until this runs.
            InitializeComponent();
        }
    }
}
