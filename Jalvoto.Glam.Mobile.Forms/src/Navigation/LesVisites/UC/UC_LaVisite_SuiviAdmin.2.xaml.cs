/*
 * A Xamarin.Forms content view whose layout is declared in its XAML, which is compiled at build
 * time; the code-behind only builds that layout.
 */
using Jalvoto.Glam.Mobile.Forms.Services;
using Jalvoto.Glam.Mobile.Forms.Views;

using FFImageLoading.Forms;

using MvvmCross;
using MvvmCross.Forms.Presenters;
using MvvmCross.ViewModels;

using Syncfusion.XForms.Buttons;


using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UC_LaVisite_SuiviAdmin : ContentView
    {
        public UC_LaVisite_SuiviAdmin()
        {
            // Creates the controls declared in the XAML; without this call the view shows nothing.
            InitializeComponent();
        }
    }
}
