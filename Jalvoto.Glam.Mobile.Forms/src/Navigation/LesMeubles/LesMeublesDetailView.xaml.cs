/*
 * Code-behind for a content view whose layout comes from compiled XAML; the constructor only loads
 * that markup.
 */
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesMeubles;
using Jalvoto.Glam.Mobile.Forms.Converters;
using Jalvoto.Glam.Mobile.Forms.Fonts;
using MvvmCross.Forms.Views;
using Syncfusion.XForms.PopupLayout;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;



namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesMeubles
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LesMeublesDetailView : ContentView
    {
        public LesMeublesDetailView()
        {
            // Builds the controls declared in the XAML, so named elements stay null until this
            // returns.
            InitializeComponent();
        }
    }
}
