/*
 * Code-behind for a .NET MAUI content view whose layout and controls are declared in XAML, which
 * is compiled at build time.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites;
using Syncfusion.Maui.DataGrid;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UC_LaVisite_GeneralitesCHR : ContentView
    {
        public UC_LaVisite_GeneralitesCHR()
        {
            // Builds the XAML-declared controls, so any added constructor code that uses named
            // elements must come after this call.
            InitializeComponent();
        }
    }
}
