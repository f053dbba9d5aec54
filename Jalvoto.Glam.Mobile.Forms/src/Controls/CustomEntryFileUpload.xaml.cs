/*
 * Code-behind for a Xamarin.Forms ContentView whose XAML is compiled at build time; it adds no
 * logic.
 */
using Jalvoto.Glam.Mobile.Forms.Converters;
using Jalvoto.Glam.Mobile.Core.ViewModels;
using Jalvoto.Glam.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomEntryFileUpload : ContentView
    {
        public CustomEntryFileUpload()
        {
            // Builds the children declared in XAML; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
