/*
 * Declares a Xamarin.Forms content view whose layout is defined in its XAML, compiled at build
 * time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UC_LaVisite_Equipements : ContentView
    {
        public UC_LaVisite_Equipements()
        {
            // Loads the XAML layout; elements named there stay null until this call.
            InitializeComponent();
        }
    }
}
