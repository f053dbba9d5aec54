/*
 * Code-behind for a XAML content view compiled at build time, adding no behaviour beyond loading
 * its markup.
 */
using System.Xml.Serialization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UC_LaVisite_VersionsCHR : ContentView
    {
        public UC_LaVisite_VersionsCHR()
        {
            // Named elements from the XAML stay null until this runs.
            InitializeComponent();
        }
    }
}
