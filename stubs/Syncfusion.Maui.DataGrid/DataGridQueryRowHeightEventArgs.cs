// Stand-in for Syncfusion.Maui.DataGrid.DataGridQueryRowHeightEventArgs (package not served here):
// SfDataGrid asks its QueryRowHeight handlers the height of each row as it lays the rows out.
namespace Syncfusion.Maui.DataGrid;

public class DataGridQueryRowHeightEventArgs : EventArgs
{
    private readonly SfDataGrid grid;

    internal DataGridQueryRowHeightEventArgs(SfDataGrid grid, int rowIndex, double height)
    {
        this.grid = grid;
        RowIndex = rowIndex;
        Height = height;
    }

    /// <summary>Row asked about: 0 is the header row, record n is row n.</summary>
    public int RowIndex { get; }

    /// <summary>Height of the row; used when a handler sets Handled.</summary>
    public double Height { get; set; }

    public bool Handled { get; set; }

    /// <summary>Height that fits the text of the row's cells, wrapped to the column widths.</summary>
    public double GetIntrinsicRowHeight(int rowIndex, bool canIncludeHiddenColumns = false, List<string> excludedColumns = null) =>
        grid.MeasureRowHeight(rowIndex, wrapText: true, excludedColumns);
}
