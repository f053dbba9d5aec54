/*
 * A compiled-XAML Xamarin.Forms content view whose layout comes from its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomMenuFiche : ContentView{
        public CustomMenuFiche(){
            // Builds the XAML-declared children; named elements stay unset before this call.
            InitializeComponent();
        }
    }
}
