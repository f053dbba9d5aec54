/*
 * A content view whose XAML is compiled at build time and loaded by its constructor, with no
 * further code-behind logic.
 */
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesProduits;
using Syncfusion.SfDataGrid.XForms;
using Syncfusion.SfDataGrid.XForms.DataPager;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesProduits
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class LesProduitsView : ContentView
	{
		public LesProduitsView()
		{
			// Generated from the XAML, this builds the declared elements; without it the view
			// shows nothing.
			InitializeComponent();
		}
	}
}
