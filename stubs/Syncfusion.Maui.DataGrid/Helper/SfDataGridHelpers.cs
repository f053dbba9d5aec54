// Stand-in for Syncfusion.Maui.DataGrid.Helper.SfDataGridHelpers (package not served here): row height
// that fits a row's text, as QueryRowHeight handlers ask for it.
namespace Syncfusion.Maui.DataGrid.Helper;

public static class SfDataGridHelpers
{
    /// <summary>
    /// Height that fits the cells of row <paramref name="rowIndex"/> (0 = header). With
    /// <paramref name="singleLine"/> each line of a text counts once (no wrapping to the column width).
    /// </summary>
    public static double GetRowHeight(SfDataGrid dataGrid, int rowIndex, bool singleLine = false) =>
        dataGrid.MeasureRowHeight(rowIndex, wrapText: !singleLine, null);
}
