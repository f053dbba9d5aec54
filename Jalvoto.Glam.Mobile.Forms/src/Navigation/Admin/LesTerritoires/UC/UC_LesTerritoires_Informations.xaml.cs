/*
 * Code-behind for a reusable Xamarin.Forms view whose whole layout is declared in its XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesTerritoires.UC
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UC_LesTerritoires_Informations : ContentView
    {
        public UC_LesTerritoires_Informations()
        {
            // Builds the XAML-declared controls; named elements stay null until this call has run.
            InitializeComponent();
        }
    }
}
