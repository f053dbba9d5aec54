/*
 * Code-behind for a reusable view whose content comes entirely from its XAML, compiled at build
 * time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UC_CritereBoutonInfo : ContentView
	{
		public UC_CritereBoutonInfo ()
		{
			// Loads the XAML-declared elements into this view when it is constructed.
			InitializeComponent ();
		}
	}
}
