/*
 * Xamarin.Forms content view whose layout comes from its paired XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesProduits.UC
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class UC_LesProduitsViewFilter : ContentView
	{
		public UC_LesProduitsViewFilter ()
		{
			// Builds the XAML-declared child elements; without this call the view stays empty.
			InitializeComponent ();
		}
	}
}
