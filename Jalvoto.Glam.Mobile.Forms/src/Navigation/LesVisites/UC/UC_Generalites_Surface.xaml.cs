/*
 * Builds a Xamarin.Forms content view entirely from its compiled XAML and adds no behaviour of its
 * own.
 */
using FFImageLoading.Forms;
using Syncfusion.XForms.Buttons;
using System.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class UC_Generalites_Surface : ContentView
	{
		public UC_Generalites_Surface()
		{
			// Creates the children declared in XAML; named elements stay null until this call has
			// run.
			InitializeComponent();
		}
	}
}
