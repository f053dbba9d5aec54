/*
 * A MAUI content view whose whole layout comes from its XAML, compiled at build time.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UC_LaVisite_Generalites2022 : ContentView {
        public UC_LaVisite_Generalites2022() {
            // Loads the XAML-declared controls; named elements stay unset until this runs.
            InitializeComponent();
        }
    }
}
