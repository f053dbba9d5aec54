// Stand-in for Syncfusion.Maui.DataGrid.SortColumnDescription (package not served here): one sort key
// of SfDataGrid.SortColumnDescriptions.
using System.ComponentModel;

namespace Syncfusion.Maui.DataGrid;

public class SortColumnDescription
{
    /// <summary>MappingName of the column sorted on.</summary>
    public string ColumnName { get; set; }

    public ListSortDirection SortDirection { get; set; }
}
