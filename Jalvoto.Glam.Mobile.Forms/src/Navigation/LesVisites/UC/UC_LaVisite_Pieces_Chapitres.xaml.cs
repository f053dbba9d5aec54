/*
 * Code-behind for a ContentView compiled from XAML; its only logic is building its visual tree
 * from markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UC_LaVisite_Pieces_Chapitres : ContentView
    {
        public UC_LaVisite_Pieces_Chapitres()
        {
            // Builds the view from its compiled XAML; any named elements stay null until this call
            // runs.
            InitializeComponent();
        }
    }
}
