/*
 * Sizes the control grid's rows to fit their content by answering the grid's row-height query.
 */
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UC_LaVisite_GrilleDeControle : ContentView
    {
        public UC_LaVisite_GrilleDeControle()
        {
            InitializeComponent();
            // Subscribed after InitializeComponent, because GrilleControle exists only once the
            // XAML is loaded.
            GrilleControle.QueryRowHeight += DataGrid_QueryRowHeight;
        }

        void DataGrid_QueryRowHeight(object sender, QueryRowHeightEventArgs e)
        {
            try
            {
                // Index 0 is skipped, so the first row keeps the grid's default height.
                if (e.RowIndex > 0)
                {
                    double rowHeight = SfDataGridHelpers.GetRowHeight(GrilleControle, e.RowIndex, null);
                    e.Height = rowHeight;
                    // Setting Handled makes the grid use the computed height; if the helper
                    // throws, the row keeps its default height.
                    e.Handled = true;
                }
            }
            catch
            {
            }
        }
    }
}
