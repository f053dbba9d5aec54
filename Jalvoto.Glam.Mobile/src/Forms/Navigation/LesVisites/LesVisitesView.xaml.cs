/*
 * Hosts a Syncfusion data grid whose rows below the header are each sized to their measured
 * height, never less than 60.
 */
using Syncfusion.Maui.DataGrid;
using Syncfusion.Maui.DataGrid.Helper;
using System.Diagnostics.CodeAnalysis;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites;

public partial class LesVisitesView : ContentView
{
    public LesVisitesView()
	{
		InitializeComponent();

        // Subscribed after InitializeComponent, which creates dataGrid.
        dataGrid.QueryRowHeight += DataGrid_QueryRowHeight;
	}

    private void DataGrid_QueryRowHeight(object? sender, DataGridQueryRowHeightEventArgs e)
    {
        // Autosize rows for anything not header
        if (sender is SfDataGrid dg && e.RowIndex > 0)
        {
            // A measured height of 42 becomes 60; 85 stays 85.
            e.Height = Math.Max(60d, dg.GetRowHeight(e.RowIndex));
            // Without Handled, the grid ignores e.Height.
            e.Handled = true;
        }
    }
}
