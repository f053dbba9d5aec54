/*
 * Code-behind for a reusable view whose layout comes entirely from its compiled XAML.
 */
using Jalvoto.Glam.Mobile.Forms.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UC_Generalites_Criteres : ContentView
    {
        public UC_Generalites_Criteres()
        {
            // Builds the children declared in XAML; without this call the view stays empty.
            InitializeComponent();
        }
    }
}
