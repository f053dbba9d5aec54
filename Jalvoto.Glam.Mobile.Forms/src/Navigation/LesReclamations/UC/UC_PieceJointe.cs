/*
 * Xamarin.Forms content view with its layout built from compiled XAML and no further logic.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesReclamations.UC

{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UC_PieceJointe : ContentView
    {
        public UC_PieceJointe()
        {
            // Builds the XAML-declared child views; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
