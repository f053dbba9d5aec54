/*
 * A content view whose layout comes entirely from its XAML, compiled at build time.
 */
using Jalvoto.Glam.Mobile.Forms.ViewModels;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesMeubles
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class LesMeublesView : ContentView
	{
		public LesMeublesView()
		{
			// Builds the XAML-declared children, which do not exist until this call runs.
			InitializeComponent();
		}
	}
}
