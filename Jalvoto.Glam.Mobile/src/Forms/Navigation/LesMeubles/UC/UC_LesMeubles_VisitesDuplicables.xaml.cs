/*
 * Fits each data-grid row after index 0 to its content's height through the grid's row-height
 * query.
 */
using Syncfusion.Maui.DataGrid;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesMeubles.UC;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class UC_LesMeubles_VisitesDuplicables : ContentView
{
    public UC_LesMeubles_VisitesDuplicables()
    {
        InitializeComponent();
        // Needs InitializeComponent first, which creates dataGrid.
        dataGrid.QueryRowHeight += DataGrid_QueryRowHeight;
    }

    private void DataGrid_QueryRowHeight(object sender, DataGridQueryRowHeightEventArgs e)
    {
        try
        {
            if (e.RowIndex > 0)
            {
                // Measures without hidden columns; Handled makes the grid keep this height.
                e.Height = e.GetIntrinsicRowHeight(e.RowIndex, false, null);
                e.Handled = true;
            }
        }
        catch { }
    }

}
