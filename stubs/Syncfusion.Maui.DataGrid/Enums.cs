// Stand-in for the enumerations of Syncfusion.Maui.DataGrid (package not served here): the values the
// Jalvoto.Glam.Mobile views set in XAML and C#.
namespace Syncfusion.Maui.DataGrid;

/// <summary>How columns without a Width are sized.</summary>
public enum ColumnWidthMode { None, Auto, Fill, FitByCell, FitByHeader, LastColumnFill }

/// <summary>Whether tapping a column header sorts the rows.</summary>
public enum DataGridSortingMode { None, Single, Multiple }

/// <summary>Whether columns are generated from the item properties when none are declared.</summary>
public enum AutoGenerateColumnsMode { None, Reset }

public enum GridLinesVisibility { None, Horizontal, Vertical, Both }

public enum DataGridNavigationMode { Row, Cell }

public enum DataGridSelectionMode { None, Single, SingleDeselect, Multiple, Extended }

/// <summary>Which tap puts an editable cell in edit mode.</summary>
public enum DataGridTapAction { OnTap, OnDoubleTap }
