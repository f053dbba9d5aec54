/*
 * Code-behind for a XAML-defined content view, with its markup compiled at build time and loaded
 * on construction.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UC_CritereOuiNon : ContentView
    {
        public UC_CritereOuiNon()
        {
            // Builds the child elements from the XAML; fields for named elements stay null until
            // this runs.
            InitializeComponent();
        }
    }
}
