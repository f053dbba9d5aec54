/*
 * Code-behind for a Xamarin.Forms view whose layout comes from XAML compiled at build time.
 */
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Facturation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.Facturation
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LesCommandesView : ContentView
    {
        public LesCommandesView()
        {
            // Creates the elements declared in the XAML; without this call the view stays empty.
            InitializeComponent();
        }
    }
}
