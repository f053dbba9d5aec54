/*
 * Builds a content view from its compiled XAML markup, then sets the attached flag that asks a
 * hosting NavigationPage to hide its navigation bar.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesUtilisateurs
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LesUtilisateursDetailView : ContentView
    {
        public LesUtilisateursDetailView()
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);
        }
    }
}
