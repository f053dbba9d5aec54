/*
 * Backs a MAUI content view whose layout is defined in XAML compiled at build time, adding no
 * logic of its own.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UC_Generalites_Surface2022 : ContentView
    {
        public UC_Generalites_Surface2022()
        {
            // Builds the XAML-defined controls, so it must run before any of them are accessed.
            InitializeComponent();
        }
    }
}
