/*
 * A MAUI content view whose layout comes entirely from its compiled XAML markup.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Storage;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesParametrages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LesParametragesDetailView : ContentView
    {
        public LesParametragesDetailView()
        {
            // Builds the controls declared in the XAML, so named elements exist only after this
            // call.
            InitializeComponent();
        }
    }
}
