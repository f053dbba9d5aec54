/*
 * Code-behind for a Xamarin.Forms content view whose layout comes from XAML compiled at build
 * time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesOrganismes.UC
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UC_Organisme_Conditions_Facturation : ContentView
    {

        public UC_Organisme_Conditions_Facturation()
        {
            // Builds the layout declared in XAML; named elements stay unset until this runs.
            InitializeComponent();
        }

       
    }
}
