/*
 * Builds a compiled XAML content view, then uses the NavigationPage attached property to mark it
 * as having no navigation bar.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesGrillesTarifaires
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class LesGrillesTarifairesDetailView : ContentView
	{
		#region Constructeur(s)
		public LesGrillesTarifairesDetailView()
		{
			// Loads the XAML-declared layout before anything else runs.
			InitializeComponent();
			NavigationPage.SetHasNavigationBar(this, false);
		}
		#endregion
	}
}
