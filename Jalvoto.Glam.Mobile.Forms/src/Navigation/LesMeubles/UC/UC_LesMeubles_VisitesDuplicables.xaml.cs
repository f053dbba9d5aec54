using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesMeubles;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesMeubles.UC
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UC_LesMeubles_VisitesDuplicables : ContentView
    {
        public UC_LesMeubles_VisitesDuplicables()
        {
            InitializeComponent();
            // dataGrid exists only after InitializeComponent.
            dataGrid.QueryRowHeight += DataGrid_QueryRowHeight;
        }
        /// <summary>
        /// Event handler for height of cell. Generally, we need to define row height based on their content.
        /// </summary>
        private void DataGrid_QueryRowHeight(object sender, QueryRowHeightEventArgs e)
        {
            try
            {
                // Row 0 is the header row, which keeps its fixed HeaderRowHeight.
                if (e.RowIndex > 0)
                {
                    // Measures the row from its content, so a row whose ListeVisites holds several
                    // entries grows to fit them all.
                    e.Height = dataGrid.GetRowHeight(e.RowIndex);
                    // Without Handled, the grid ignores the measured height and keeps its default.
                    e.Handled = true;
                }
            }
            catch
            {

            }
        }
    }
}
