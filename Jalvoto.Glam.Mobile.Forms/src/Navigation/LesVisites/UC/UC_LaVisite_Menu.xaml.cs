/*
 * A reusable content view with no state or logic; its constructor only builds the UI from compiled
 * XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UC_LaVisite_Menu_HebergementVelo : ContentView
    {
        public UC_LaVisite_Menu_HebergementVelo()
        {
            // Elements declared in the XAML exist only after this call.
            InitializeComponent();
        }
    }
}
