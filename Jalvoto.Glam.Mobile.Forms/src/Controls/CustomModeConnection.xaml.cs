/*
 * Code-behind for a view defined in XAML, with its markup compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomModeConnection : ContentView
    {
        public CustomModeConnection()
        {
            // Builds the child elements declared in the paired XAML markup.
            InitializeComponent();
        }
    }
}
