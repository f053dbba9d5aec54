/*
 * Code-behind for a reusable view with no logic of its own; all of its content is declared in XAML
 * compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UC_CritereBoutonAide: ContentView
    {
        public UC_CritereBoutonAide()
        {
            InitializeComponent();
        }
    }
}
