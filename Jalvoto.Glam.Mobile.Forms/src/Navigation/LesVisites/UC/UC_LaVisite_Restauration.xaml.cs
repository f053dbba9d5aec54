/*
 * Code-behind for a reusable Xamarin.Forms view whose layout comes from XAML compiled at build
 * time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UC_LaVisite_Restauration : ContentView {

        public UC_LaVisite_Restauration() {
            // Builds the children declared in the XAML; without this call the view renders empty.
            InitializeComponent();
        }
    }
}
