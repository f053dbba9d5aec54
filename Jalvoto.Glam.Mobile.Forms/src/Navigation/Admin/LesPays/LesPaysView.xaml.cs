/*
 * Supplies the code-behind for a Xamarin.Forms content view whose layout is compiled from XAML at
 * build time, adding no behaviour beyond loading that layout.
 */
#pragma warning disable RECS0108 // Warns about static fields in generic types
namespace Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesPays
{
    using Jalvoto.Glam.Mobile.Forms.Controls;

    using MvvmCross.Forms.Views;

    using Syncfusion.SfDataGrid.XForms;
    using Syncfusion.SfDataGrid.XForms.DataPager;


    using Xamarin.Essentials;
    using Xamarin.Forms;
    using Xamarin.Forms.PlatformConfiguration;
    using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
    using Xamarin.Forms.Xaml;

#pragma warning restore RECS0108 // Warns about static fields in generic types
    // Learn more about making custom code visible in the Xamarin.Forms previewer
    // by visiting https://aka.ms/xamarinforms-previewer
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LesPaysView : ContentView
    {
        public LesPaysView()
        {
            // Builds the child controls and named fields declared in the markup, so any code that
            // touches those fields must run after this call.
            InitializeComponent();
        }
    }
}
