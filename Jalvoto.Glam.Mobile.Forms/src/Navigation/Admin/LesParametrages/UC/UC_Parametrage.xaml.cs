/*
 * Reusable Xamarin.Forms content view whose layout is declared in XAML and compiled at build time.
 */
using Jalvoto.Glam.Mobile.Forms.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesParametrages.UC
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UC_Parametrage : ContentView
    {
        public UC_Parametrage ()
        {
            // Builds the XAML-declared controls; anything touching them must run after this call.
            InitializeComponent ();
        }
    }
}
