/*
 * Code-behind for a reusable Xamarin.Forms view whose layout comes entirely from its XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC 
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class UC_LaVisite_Generalites : ContentView
	{
		public UC_LaVisite_Generalites ()
		{
			// Builds the XAML-declared controls; named elements are unset until this runs.
			InitializeComponent ();
		}
	}
}
