/*
 * Code-behind for a content view whose XAML is compiled at build time and loaded by the
 * constructor.
 */
using Jalvoto.Glam.Mobile.Forms.Controls;
using Jalvoto.Glam.Mobile.Forms.Converters;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesMeubles.UC
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UC_LesMeubles_Informations : ContentView
    {
        public UC_LesMeubles_Informations()
        {
            // Creates the controls declared in the paired XAML; named elements are unset before
            // this call.
            InitializeComponent();
        }
    }
}
