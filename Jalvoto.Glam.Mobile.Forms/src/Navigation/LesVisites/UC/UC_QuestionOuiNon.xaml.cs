/*
 * Code-behind for a Xamarin.Forms ContentView whose XAML is compiled at build time by the
 * XamlCompilation attribute.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UC_QuestionOuiNon : ContentView
    {
        public UC_QuestionOuiNon()
        {
            // Builds the XAML-declared content; fields for elements named in the XAML stay null
            // until this runs.
            InitializeComponent();
        }
    }
}
