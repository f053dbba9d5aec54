/*
 * Code-behind for a MAUI content view whose layout is defined in compiled XAML.
 */
using Microsoft.Maui.Controls.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UC_CritereOuiNonCompositeNc : ContentView
    {
        public UC_CritereOuiNonCompositeNc()
        {
            // Builds the XAML-defined controls, so it must run before any named element is used.
            InitializeComponent();
        }
    }
}
