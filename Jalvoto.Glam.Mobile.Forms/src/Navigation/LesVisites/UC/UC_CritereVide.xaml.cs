/*
 * A Xamarin.Forms content view whose layout comes entirely from its XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UC_CritereVide : ContentView
    {
        public UC_CritereVide()
        {
            // Builds the controls declared in the XAML; without this call the view renders empty.
            InitializeComponent();
        }
    }
}
