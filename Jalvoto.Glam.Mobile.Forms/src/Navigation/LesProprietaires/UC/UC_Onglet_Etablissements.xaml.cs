/*
 * Code-behind for a Xamarin.Forms view whose layout is declared in XAML and compiled at build
 * time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesProprietaires.UC
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UC_Onglet_Etablissements : ContentView
    {
        public UC_Onglet_Etablissements()
        {
            // Builds the XAML-declared layout; named child elements stay null until this runs.
            InitializeComponent();
        }
    }
}
