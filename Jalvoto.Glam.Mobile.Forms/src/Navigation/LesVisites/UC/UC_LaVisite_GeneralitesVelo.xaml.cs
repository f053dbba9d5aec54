/*
 * Code-behind for a compiled XAML content view whose constructor only loads its markup.
 */
using Jalvoto.Glam.Mobile.Forms.Controls;
using Jalvoto.Glam.Mobile.Forms.StyleApp;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Syncfusion.XForms.Accordion;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UC_LaVisite_GeneralitesVelo : ContentView
    {
        public UC_LaVisite_GeneralitesVelo()
        {
            // Builds the elements declared in the XAML, which are unavailable until this call
            // runs.
            InitializeComponent();   
        }
    }
}
