/*
 * Content view whose layout comes entirely from its build-time-compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesMeubles.UC {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UC_Meuble : ContentView {
        public UC_Meuble() {
            // Loads the XAML layout; without it the view stays empty.
            InitializeComponent();
        }
    }
}
