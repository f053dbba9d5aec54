/*
 * Code-behind for a reusable Xamarin.Forms view whose layout comes from its XAML, compiled at
 * build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesUtilisateurs.UC
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UC_Informations : ContentView
    {
        public UC_Informations()
        {
            // Builds the XAML-declared child controls; without this call the view renders empty.
            InitializeComponent();
        }
    }
}
