/*
 * Code-behind for a Xamarin.Forms content view whose layout is defined in compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UC_CritereSurface : ContentView
    {
        public UC_CritereSurface()
        {
            // Builds the controls declared in the XAML; without this call the view stays empty.
            this.InitializeComponent();
        }
    }
}
