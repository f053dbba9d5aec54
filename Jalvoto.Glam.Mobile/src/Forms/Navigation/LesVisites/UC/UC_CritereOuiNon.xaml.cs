/*
 * Code-behind for a MAUI content view whose layout comes from XAML compiled at build time.
 */
using Jalvoto.Glam.Mobile.Forms.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UC_CritereOuiNon : ContentView
    {
        public UC_CritereOuiNon()
        {
            // Builds the XAML-declared children; without this call the view shows nothing.
            InitializeComponent();
        }
    }
}
