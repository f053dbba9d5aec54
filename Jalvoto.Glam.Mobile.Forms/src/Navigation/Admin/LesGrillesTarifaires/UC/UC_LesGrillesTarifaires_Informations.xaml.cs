/*
 * Partial content view whose layout comes from its XAML, compiled at build time, and whose
 * constructor only builds that layout.
 */
using System.CodeDom.Compiler;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.SfDataGrid.XForms;
using Syncfusion.SfDataGrid.XForms.DataPager;
using Color = System.Drawing.Color;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesGrillesTarifaires.UC
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UC_LesGrillesTarifaires_Informations : ContentView
    {
        public UC_LesGrillesTarifaires_Informations()
        {
            // Builds the XAML-declared children; named elements stay unset until this call has
            // run.
            InitializeComponent();
        }
    }
}
