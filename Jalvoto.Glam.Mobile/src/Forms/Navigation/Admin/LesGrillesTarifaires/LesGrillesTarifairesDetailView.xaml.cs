/*
 * Builds a MAUI content view from its compiled XAML markup, then sets the NavigationPage attached
 * property that requests no navigation bar.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesGrillesTarifaires
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LesGrillesTarifairesDetailView : ContentView
    {
        public LesGrillesTarifairesDetailView()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }
    }
}
