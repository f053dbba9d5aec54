/*
 * Reusable Xamarin.Forms view whose layout lives in its build-compiled XAML; the code-behind only
 * loads it.
 */
using Jalvoto.Glam.Mobile.Forms.Controls;
using Syncfusion.SfChart.XForms;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UC_CritereOuiNonNa : ContentView
    {
        public UC_CritereOuiNonNa()
        {
            // Builds the XAML-declared content; without it the view renders empty.
            InitializeComponent();
        }
    }
}
