/*
 * A Xamarin.Forms content view whose layout is declared in its paired XAML, compiled at build
 * time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UC_LaVisite_ResultatVelos : ContentView
    {		
        public UC_LaVisite_ResultatVelos ()
        {
			// Builds the controls declared in the XAML; named elements stay unset until this call
			// runs.
			InitializeComponent ();
		}
    }
}
