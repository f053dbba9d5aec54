/*
 * Code-behind for a XAML view, which loads its compiled markup when constructed.
 */
using Xamarin.Forms.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UC_LaVisite_Services
    {
        public UC_LaVisite_Services()
        {
            // Builds the controls declared in the XAML, so this must run first.
            InitializeComponent();
        }
    }
}
