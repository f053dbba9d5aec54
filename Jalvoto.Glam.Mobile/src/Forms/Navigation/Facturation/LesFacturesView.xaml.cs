/*
 * A MAUI content view whose layout is defined in XAML that is compiled at build time.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.Facturation
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LesFacturesView : ContentView
    {
        public LesFacturesView()
        {
            // Builds the XAML-declared controls; without this call the view shows nothing.
            InitializeComponent();
        }
    }
}
