/*
 * Content view holding a Syncfusion data grid and a data pager, with its layout defined in XAML
 * that is compiled at build time.
 */
using Microsoft.Maui.Controls.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesMeubles {
    [global::Microsoft.Maui.Controls.Xaml.XamlCompilationAttribute(global::Microsoft.Maui.Controls.Xaml.XamlCompilationOptions.Compile)]
    public partial class LesMeublesView : Microsoft.Maui.Controls.ContentView {
        private global::Syncfusion.Maui.DataGrid.SfDataGrid dataGrid;
        private global::Jalvoto.Glam.Mobile.Forms.Controls.DataPager dataPager;

        public LesMeublesView() {
            // Loads the view's XAML layout; the view has no content until this runs.
            this.InitializeComponent();
        }
    }
}
