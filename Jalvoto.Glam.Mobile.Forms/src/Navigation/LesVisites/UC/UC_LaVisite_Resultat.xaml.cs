/*
 * Code-behind for a XAML-defined ContentView, whose constructor only loads the layout compiled at
 * build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Jalvoto.Glam.Mobile.Forms.Converters;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class UC_LaVisite_Resultat : ContentView
    {
		public UC_LaVisite_Resultat()
        {
			// Builds the XAML-declared child views; they do not exist until this runs.
			InitializeComponent ();
		}
	}
}
