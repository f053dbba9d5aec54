/*
 * Code-behind for a content view whose layout is declared in XAML and compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesCommunes
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LesCommunesView : ContentView
    {
        public LesCommunesView()
        {
            // Builds the elements declared in the XAML; without this call the view shows nothing.
            InitializeComponent();
        }
    }
}
