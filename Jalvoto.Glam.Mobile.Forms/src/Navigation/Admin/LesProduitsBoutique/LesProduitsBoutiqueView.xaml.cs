/*
 * Code-behind for a XAML content view, compiled ahead of time, with no logic of its own.
 */
using Xamarin.Forms.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesProduitsBoutique
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class LesProduitsBoutiqueView : Xamarin.Forms.ContentView
	{
		public LesProduitsBoutiqueView ()
		{
			// Loads the paired XAML markup and creates the controls it declares.
			InitializeComponent ();
		}
	}
}
