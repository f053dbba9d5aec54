/*
 * Code-behind for a Xamarin.Forms content view whose layout comes from its compiled XAML.
 */
using MvvmCross;
using MvvmCross.Forms.Presenters.Attributes;
using MvvmCross.ViewModels;

using Syncfusion.SfDataGrid;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesOrganismes.UC
{    
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class UC_Organisme_Velos : ContentView
	{
		public UC_Organisme_Velos()
		{
			// Builds the controls declared in the XAML, so they exist only after this call.
			InitializeComponent();
		}
	}
}
