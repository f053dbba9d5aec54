/*
 * Code-behind for a XAML content view; its constructor only loads the layout declared in XAML and
 * adds no behavior.
 */
using Jalvoto.Glam.Mobile.Forms.Controls;
using Jalvoto.Glam.Mobile.Forms.Converters;
using Jalvoto.Glam.Moteur.Models;

using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;


namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UC_LaVisite_Versions : ContentView
    {
        public UC_LaVisite_Versions()
        {
            // Builds the child elements from the XAML, so named elements are only usable after
            // this call.
            InitializeComponent();
		}
	}
}
