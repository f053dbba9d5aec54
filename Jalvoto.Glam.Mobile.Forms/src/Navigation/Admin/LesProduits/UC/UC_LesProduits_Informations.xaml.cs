/*
 * A Xamarin.Forms content view whose content comes from its compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesProduits.UC
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UC_LesProduits_Informations : ContentView
    {
        public UC_LesProduits_Informations()
        {
            // Loads the XAML-declared elements; named fields stay null until this runs.
            InitializeComponent();
        }
    }
}
