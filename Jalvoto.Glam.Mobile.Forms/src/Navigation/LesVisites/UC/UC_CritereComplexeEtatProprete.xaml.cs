/*
 * Code-behind for a Xamarin.Forms view whose XAML layout is compiled ahead and built at
 * construction.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UC_CritereComplexeEtatProprete : ContentView
    {
        public UC_CritereComplexeEtatProprete()
        {
            // Creates the XAML-declared elements; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
