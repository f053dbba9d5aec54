/*
 * A reusable content view defined in XAML and compiled at build time; it adds no logic beyond
 * loading its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Jalvoto.Glam.Moteur;
using Jalvoto.Glam.Moteur.ModelesMobiles;

using Jalvoto.Glam.Mobile.Core.ViewModels.Admin.LesGrillesTarifaires;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesGrillesTarifaires.UC
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UC_GrillesTarifaire : ContentView
    {
        public UC_GrillesTarifaire()
        {
            // Builds the child elements declared in the markup, so they exist once construction
            // ends.
            InitializeComponent();
        }
    }
}
