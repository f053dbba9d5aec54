/*
 * Xamarin.Forms content view whose layout is declared entirely in its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class UC_Generalites_Surface2022 : ContentView
    {
		public UC_Generalites_Surface2022 ()
		{
			// Loads the XAML-defined children; named elements are null until this runs.
			InitializeComponent ();
		}
	}
}
