/*
 * Code-behind for a MAUI content view whose XAML layout is compiled at build time.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesRapports
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LesRapportsDetailView : ContentView
    {
        public LesRapportsDetailView()
        {
            // Builds the controls declared in XAML before anything uses them.
            InitializeComponent();
        }
    }
}
