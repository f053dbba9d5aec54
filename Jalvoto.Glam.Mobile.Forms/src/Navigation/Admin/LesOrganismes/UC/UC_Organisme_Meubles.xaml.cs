/*
 * A Xamarin.Forms content view whose layout and content come entirely from its paired XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesOrganismes.UC
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class UC_Organisme_Meubles : ContentView
	{
		
		public UC_Organisme_Meubles()
		{
			// Builds the view from the compiled XAML; named elements are only set after this call.
			InitializeComponent();
			
		}
	}
}
