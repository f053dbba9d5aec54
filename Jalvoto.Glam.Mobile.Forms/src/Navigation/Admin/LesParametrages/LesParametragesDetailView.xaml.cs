/*
 * Code-behind for a compiled-XAML Xamarin.Forms view, adding no logic beyond loading its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesParametrages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LesParametragesDetailView : ContentView
    {
        public LesParametragesDetailView()
        {
            // Builds the XAML-declared controls; without this call the view stays empty.
            InitializeComponent();
        }
    }
}
