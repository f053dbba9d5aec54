/*
 * Code-behind for a Xamarin.Forms content view whose XAML layout is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesReclamations
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LesReclamationsDetailView : ContentView
    {
        public LesReclamationsDetailView()
        {
            // Builds the elements declared in the paired XAML; without it the view stays empty.
            InitializeComponent();
        }
    }
}
