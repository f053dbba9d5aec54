/*
 * Code-behind for a Xamarin.Forms view whose layout comes from XAML compiled at build time; it
 * adds no behaviour of its own.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Jalvoto.Glam.Models.Recherche;
using Jalvoto.Glam.Models.Referentiel;
using Syncfusion.XForms.ComboBox;
using Jalvoto.Glam.Mobile.Core.ViewModels;

namespace Jalvoto.Glam.Mobile.Forms.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SupportView : ContentView
    {
        public SupportView()
        {
            // Builds the elements declared in XAML; named elements stay null until this call runs.
            InitializeComponent();
        }
    }
}
