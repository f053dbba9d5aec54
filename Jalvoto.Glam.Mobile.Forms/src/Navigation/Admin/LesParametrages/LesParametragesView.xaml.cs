/*
 * Code-behind for a Xamarin.Forms content view whose layout comes from its paired XAML markup,
 * compiled at build time.
 */
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesParametrages;

using MvvmCross.Forms.Views;

using Syncfusion.SfDataGrid.XForms;
using Syncfusion.SfDataGrid.XForms.DataPager;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesParametrages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LesParametragesView : ContentView
    {
        public LesParametragesView()
        {
            // Creates the controls declared in the XAML; fields for named elements stay null until
            // this runs.
            InitializeComponent();
        }
    }
}
