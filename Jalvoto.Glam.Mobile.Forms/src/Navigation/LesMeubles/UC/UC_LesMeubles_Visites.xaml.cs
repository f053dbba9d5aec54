/*
 * A view showing a Syncfusion data grid whose rows after index 0 get heights computed by a helper,
 * wired up once the XAML has loaded.
 */
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesMeubles.UC {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UC_LesMeubles_Visites : ContentView {
        public UC_LesMeubles_Visites() {
            InitializeComponent();
            // dataGrid exists only after InitializeComponent, so the handler must be subscribed
            // here.
            dataGrid.QueryRowHeight += DataGrid_QueryRowHeight;
        }

        private void DataGrid_QueryRowHeight(object sender, QueryRowHeightEventArgs e) {
            try {
                // Row 0 keeps the grid's default height.
                if (e.RowIndex > 0) {
                    e.Height = SfDataGridHelpers.GetRowHeight(dataGrid, e.RowIndex);
                    // Without Handled, the grid ignores the assigned height.
                    e.Handled = true;
                }
            } catch {
            }
        }
    }
}
