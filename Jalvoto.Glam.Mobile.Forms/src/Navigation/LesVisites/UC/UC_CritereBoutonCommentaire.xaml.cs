/*
 * Code-behind for a reusable view that adds no behaviour, so every visible part comes from its
 * compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UC_CritereBoutonCommentaire : ContentView
    {
        public UC_CritereBoutonCommentaire()
        {
            // Builds the elements declared in the XAML; without this call the view shows nothing.
            InitializeComponent();
        }
    }
}
