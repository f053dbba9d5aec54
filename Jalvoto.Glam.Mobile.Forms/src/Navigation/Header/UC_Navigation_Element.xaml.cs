/*
 * Code-behind for a reusable XAML view, with its XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.Header
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UC_Navigation_Element : ContentView
    {
        public UC_Navigation_Element()
        {
            // Loads the elements declared in the paired XAML; without it the view has no content.
            InitializeComponent();
        }
    }
}
