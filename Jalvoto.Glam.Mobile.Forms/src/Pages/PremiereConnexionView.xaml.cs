/*
 * Code-behind for a Xamarin.Forms view whose layout comes from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PremiereConnexionView : ContentView
    {
        public PremiereConnexionView()
        {
            // Builds the controls declared in XAML; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
