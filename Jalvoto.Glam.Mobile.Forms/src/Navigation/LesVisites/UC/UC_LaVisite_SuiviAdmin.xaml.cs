/*
 * Code-behind for a XAML view compiled at build time, with no logic beyond loading its markup.
 */
using Xamarin.Forms.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UC_LaVisite_SuiviAdminVelo
    {
        public UC_LaVisite_SuiviAdminVelo()
        {
            // Builds the controls declared in the XAML; named elements stay unset until this runs.
            InitializeComponent();
        }
    }
}
