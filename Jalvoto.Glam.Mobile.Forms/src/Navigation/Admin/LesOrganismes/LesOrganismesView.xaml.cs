/*
 * Code-behind for a Xamarin.Forms content view whose XAML layout is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesOrganismes
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LesOrganismesView : ContentView
    {
        public LesOrganismesView()
        {
            // Loads the XAML-declared children, so named elements are only usable after this call.
            this.InitializeComponent();
        }
    }
}
