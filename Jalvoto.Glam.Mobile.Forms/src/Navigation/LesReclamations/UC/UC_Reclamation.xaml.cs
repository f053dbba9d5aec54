/*
 * Code-behind for a content view whose whole layout is defined in its XAML, compiled at build
 * time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesReclamations.UC
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UC_Reclamation : ContentView
    {
        public UC_Reclamation()
        {
            // Builds the child views from the XAML; named elements stay null until this call runs.
            InitializeComponent();
        }
    }
}
