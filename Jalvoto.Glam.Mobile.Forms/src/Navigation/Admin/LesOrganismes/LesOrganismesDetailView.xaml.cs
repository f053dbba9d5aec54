/*
 * Code-behind for a compiled XAML content view whose constructor builds the markup, then sets the
 * navigation-bar attached property to false.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesOrganismes
{

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LesOrganismesDetailView : ContentView
    {

        

        public LesOrganismesDetailView()
        {
            // Builds the XAML-declared elements.
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);
        }


    }
}
