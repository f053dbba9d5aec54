/*
 * Code-behind for a XAML-compiled MvvmCross content view typed to ResultatVisiteViewModel; its
 * constructor loads the XAML markup, then sets the NavigationPage has-navigation-bar attached
 * property to false on itself.
 */
using MvvmCross.Forms.Views;

using Syncfusion.XForms.PopupLayout;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesVisites;


namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LaVisiteView : MvxContentView<ResultatVisiteViewModel>
    {
        public LaVisiteView()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }
    }
}
