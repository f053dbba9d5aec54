/*
 * Code-behind for a Xamarin.Forms content view whose layout and controls come entirely from its
 * compiled XAML markup.
 */
using Jalvoto.Glam.Mobile.Forms.Controls;
using Jalvoto.Glam.Mobile.Forms.Fonts;
using Syncfusion.SfDataGrid.XForms;
using Syncfusion.XForms.Accordion;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.ComboBox;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UC_LaVisite_VersionsVelo : ContentView
    {
        public UC_LaVisite_VersionsVelo()
        {
            // Builds the controls declared in the XAML; named elements stay null until this call
            // runs.
            InitializeComponent();
        }
    }
}
