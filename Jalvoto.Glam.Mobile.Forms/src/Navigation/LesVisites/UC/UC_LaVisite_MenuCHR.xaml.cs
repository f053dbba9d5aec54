/*
 * Code-behind for a XAML content view; its constructor only loads the compiled markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class UC_LaVisite_MenuCHR : ContentView
	{
		public UC_LaVisite_MenuCHR()
		{
			InitializeComponent();
		}
	}
}
