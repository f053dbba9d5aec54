/*
 * Reusable content view whose layout comes entirely from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VisuCritere0 : ContentView
	{
		public VisuCritere0 ()
		{
			// Builds the XAML-declared children; named elements stay null until this runs.
			InitializeComponent ();
		}
	}
}
