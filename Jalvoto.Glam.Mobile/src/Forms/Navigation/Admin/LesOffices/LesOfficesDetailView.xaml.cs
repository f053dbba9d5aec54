/*
 * A MAUI content view whose layout lives in its XAML, compiled at build time rather than parsed at
 * runtime.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesOffices
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LesOfficesDetailView : ContentView
    {
        public LesOfficesDetailView()
        {
            // Builds the XAML-declared controls; omitting this call leaves the view empty.
            InitializeComponent();
        }
    }
}
