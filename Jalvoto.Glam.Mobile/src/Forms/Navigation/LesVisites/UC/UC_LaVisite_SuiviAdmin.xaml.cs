/*
 * Defines a content view whose constructor only builds its XAML-declared layout.
 */
namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC
{
    public partial class UC_LaVisite_SuiviAdminVelo : ContentView
    {
        public UC_LaVisite_SuiviAdminVelo()
        {
            InitializeComponent();
        }
    }
}
