/*
 * Code-behind for a Xamarin.Forms content view whose layout is declared in XAML compiled at build
 * time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesTerritoires {

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LesTerritoiresView : ContentView {

        public LesTerritoiresView() {
            // Builds the XAML-declared layout; it must run before any child element is used.
            this.InitializeComponent();
        }
    }
}
