/*
 * Code-behind for a Xamarin.Forms content view whose layout is declared in its paired XAML, which
 * is compiled at build time.
 */
using MvvmCross.Forms.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesOffices
{
    /// <summary>
    /// Interaction logic for LesOfficesView
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LesOfficesView : ContentView
    {
        public LesOfficesView()
        {
            // Builds the controls declared in the paired XAML; without this call the view shows
            // nothing.
            InitializeComponent();
        }
    }
}
