/*
 * Code-behind for a compiled-XAML content view that builds its markup-defined children, then sets
 * the NavigationPage HasNavigationBar attached property to false on itself.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesTerritoires
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LesTerritoiresDetailView : ContentView
    {
        #region constructors and destructors
        public LesTerritoiresDetailView()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }
        #endregion
    }
}
