/*
 * Code-behind for a content view whose XAML markup is compiled at build time.
 */
using Xamarin.Forms.Xaml;


namespace Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesOrganismes.UC
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UC_Organisme_CHR : Xamarin.Forms.ContentView
    {
        public UC_Organisme_CHR()
        {
            // Builds the elements declared in the paired XAML; without this call the view stays
            // empty.
            this.InitializeComponent();
        }
    }
}
