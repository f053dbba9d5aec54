/*
 * Code-behind for a Xamarin.Forms view whose layout comes from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC {
	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class UC_LaVisite_EspaceCommuns : ContentView {
		public UC_LaVisite_EspaceCommuns ()
		{
			// Builds the child elements declared in the paired XAML; without it the view stays
			// empty.
			InitializeComponent ();
		}
	}
}
