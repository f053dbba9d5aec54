// Stand-in for Syncfusion.Maui.DataGrid.DataGridCell and DataColumnBase (package not served here):
// the view of one cell (target of DataGridColumn.CellStyle) and the cell the renderers are given.
namespace Syncfusion.Maui.DataGrid;

public class DataGridCell : ContentView
{
    public static readonly BindableProperty FontFamilyProperty = BindableProperty.Create(nameof(FontFamily), typeof(string), typeof(DataGridCell));
    public static readonly BindableProperty FontAttributesProperty = BindableProperty.Create(nameof(FontAttributes), typeof(FontAttributes), typeof(DataGridCell), FontAttributes.None);

    /// <summary>Font of the cell's text.</summary>
    public string FontFamily { get => (string)GetValue(FontFamilyProperty); set => SetValue(FontFamilyProperty, value); }
    public FontAttributes FontAttributes { get => (FontAttributes)GetValue(FontAttributesProperty); set => SetValue(FontAttributesProperty, value); }

    internal DataColumnBase DataColumn { get; set; }
}

/// <summary>One cell: its column, its row and the row's item.</summary>
public class DataColumnBase
{
    internal DataColumnBase(SfDataGrid grid, DataGridColumn column, int rowIndex, int columnIndex, object rowData)
    {
        DataGrid = grid;
        DataGridColumn = column;
        RowIndex = rowIndex;
        ColumnIndex = columnIndex;
        RowData = rowData;
    }

    internal SfDataGrid DataGrid { get; }
    public DataGridColumn DataGridColumn { get; }
    public int RowIndex { get; }
    public int ColumnIndex { get; }
    public object RowData { get; }
}
