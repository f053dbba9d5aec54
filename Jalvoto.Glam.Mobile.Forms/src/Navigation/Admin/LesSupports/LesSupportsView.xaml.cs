/*
 * Code-behind for a XAML content view compiled at build time; the constructor only loads the
 * markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesSupports
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LesSupportsView : ContentView
    {
        public LesSupportsView()
        {
            // Builds the elements declared in the XAML, so named elements stay unset until this
            // call.
            InitializeComponent();
        }
    }
}
