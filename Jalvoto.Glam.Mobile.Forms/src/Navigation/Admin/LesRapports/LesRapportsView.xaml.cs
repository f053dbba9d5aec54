/*
 * Code-behind for a content view whose layout is declared in compiled XAML and built when it is
 * constructed.
 */
using MvvmCross.Forms.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesRapports
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LesRapportsView : ContentView
    {
        public LesRapportsView()
        {
            // Builds the XAML-declared children; named elements stay null until this call runs.
            InitializeComponent();
        }
    }
}
