/*
 * A Xamarin.Forms content view whose layout is defined in XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.Facturation.UC
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UC_Facture_Recherche : ContentView
    {
        public UC_Facture_Recherche()
        {
            // Builds the XAML-defined elements, which cannot be used before this call.
            InitializeComponent();
        }
    }
}
