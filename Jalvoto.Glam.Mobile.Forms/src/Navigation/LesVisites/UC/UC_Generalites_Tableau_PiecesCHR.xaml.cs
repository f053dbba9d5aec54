/*
 * Code-behind for a Xamarin.Forms view compiled from XAML; its constructor only builds the
 * declared layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UC_Generalites_Tableau_PiecesCHR : ContentView
    {
        public UC_Generalites_Tableau_PiecesCHR()
        {
            // Without this generated call the view's XAML-declared children are never created and
            // it shows empty.
            InitializeComponent();
        }
    }
}
