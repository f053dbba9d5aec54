// Stand-in for the column types of Syncfusion.Maui.DataGrid (package not served here): what a column
// of SfDataGrid.Columns declares (mapping, header, widths, alignment, templates), read by SfDataGrid
// when it lays out the header and the cells.
namespace Syncfusion.Maui.DataGrid;

public abstract class DataGridColumn : BindableObject
{
    public static readonly BindableProperty MappingNameProperty = BindableProperty.Create(nameof(MappingName), typeof(string), typeof(DataGridColumn));
    public static readonly BindableProperty HeaderTextProperty = BindableProperty.Create(nameof(HeaderText), typeof(string), typeof(DataGridColumn));
    public static readonly BindableProperty HeaderTemplateProperty = BindableProperty.Create(nameof(HeaderTemplate), typeof(DataTemplate), typeof(DataGridColumn));
    public static readonly BindableProperty CellTemplateProperty = BindableProperty.Create(nameof(CellTemplate), typeof(DataTemplate), typeof(DataGridColumn));
    public static readonly BindableProperty WidthProperty = BindableProperty.Create(nameof(Width), typeof(double), typeof(DataGridColumn), double.NaN);
    public static readonly BindableProperty MinimumWidthProperty = BindableProperty.Create(nameof(MinimumWidth), typeof(double), typeof(DataGridColumn), double.NaN);
    public static readonly BindableProperty MaximumWidthProperty = BindableProperty.Create(nameof(MaximumWidth), typeof(double), typeof(DataGridColumn), double.NaN);
    public static readonly BindableProperty AllowSortingProperty = BindableProperty.Create(nameof(AllowSorting), typeof(bool), typeof(DataGridColumn), true);
    public static readonly BindableProperty AllowEditingProperty = BindableProperty.Create(nameof(AllowEditing), typeof(bool), typeof(DataGridColumn), true);
    public static readonly BindableProperty HeaderTextAlignmentProperty = BindableProperty.Create(nameof(HeaderTextAlignment), typeof(TextAlignment), typeof(DataGridColumn), TextAlignment.Center);
    public static readonly BindableProperty CellTextAlignmentProperty = BindableProperty.Create(nameof(CellTextAlignment), typeof(TextAlignment), typeof(DataGridColumn), TextAlignment.Start);
    public static readonly BindableProperty HeaderPaddingProperty = BindableProperty.Create(nameof(HeaderPadding), typeof(Thickness), typeof(DataGridColumn), new Thickness(8, 0));
    public static readonly BindableProperty CellPaddingProperty = BindableProperty.Create(nameof(CellPadding), typeof(Thickness), typeof(DataGridColumn), new Thickness(8, 0));
    public static readonly BindableProperty LineBreakModeProperty = BindableProperty.Create(nameof(LineBreakMode), typeof(LineBreakMode), typeof(DataGridColumn), LineBreakMode.TailTruncation);
    public static readonly BindableProperty CellStyleProperty = BindableProperty.Create(nameof(CellStyle), typeof(Style), typeof(DataGridColumn));

    /// <summary>Member of the row item the column shows (also the sort key).</summary>
    public string MappingName { get => (string)GetValue(MappingNameProperty); set => SetValue(MappingNameProperty, value); }
    public string HeaderText { get => (string)GetValue(HeaderTextProperty); set => SetValue(HeaderTextProperty, value); }
    public DataTemplate HeaderTemplate { get => (DataTemplate)GetValue(HeaderTemplateProperty); set => SetValue(HeaderTemplateProperty, value); }
    public DataTemplate CellTemplate { get => (DataTemplate)GetValue(CellTemplateProperty); set => SetValue(CellTemplateProperty, value); }
    /// <summary>Fixed width; NaN (the default) lets the grid's ColumnWidthMode size the column.</summary>
    public double Width { get => (double)GetValue(WidthProperty); set => SetValue(WidthProperty, value); }
    public double MinimumWidth { get => (double)GetValue(MinimumWidthProperty); set => SetValue(MinimumWidthProperty, value); }
    public double MaximumWidth { get => (double)GetValue(MaximumWidthProperty); set => SetValue(MaximumWidthProperty, value); }
    public bool AllowSorting { get => (bool)GetValue(AllowSortingProperty); set => SetValue(AllowSortingProperty, value); }
    public bool AllowEditing { get => (bool)GetValue(AllowEditingProperty); set => SetValue(AllowEditingProperty, value); }
    public TextAlignment HeaderTextAlignment { get => (TextAlignment)GetValue(HeaderTextAlignmentProperty); set => SetValue(HeaderTextAlignmentProperty, value); }
    public TextAlignment CellTextAlignment { get => (TextAlignment)GetValue(CellTextAlignmentProperty); set => SetValue(CellTextAlignmentProperty, value); }
    public Thickness HeaderPadding { get => (Thickness)GetValue(HeaderPaddingProperty); set => SetValue(HeaderPaddingProperty, value); }
    public Thickness CellPadding { get => (Thickness)GetValue(CellPaddingProperty); set => SetValue(CellPaddingProperty, value); }
    public LineBreakMode LineBreakMode { get => (LineBreakMode)GetValue(LineBreakModeProperty); set => SetValue(LineBreakModeProperty, value); }
    /// <summary>Style applied to each DataGridCell of the column.</summary>
    public Style CellStyle { get => (Style)GetValue(CellStyleProperty); set => SetValue(CellStyleProperty, value); }

    /// <summary>Key of the renderer in SfDataGrid.CellRenderers that draws the column's cells.</summary>
    internal abstract string CellType { get; }

    /// <summary>Text shown for <paramref name="value"/> in a text cell.</summary>
    internal virtual string StringFormat => null;
}

public class DataGridTextColumn : DataGridColumn
{
    internal override string CellType => "Text";
}

public class DataGridNumericColumn : DataGridColumn
{
    public static readonly BindableProperty FormatProperty = BindableProperty.Create(nameof(Format), typeof(string), typeof(DataGridNumericColumn));

    /// <summary>.NET numeric format of the values ("N0", "C2"...).</summary>
    public string Format { get => (string)GetValue(FormatProperty); set => SetValue(FormatProperty, value); }

    internal override string CellType => "Numeric";
    internal override string StringFormat => string.IsNullOrEmpty(Format) ? null : "{0:" + Format + "}";
}

public class DataGridCheckBoxColumn : DataGridColumn
{
    internal override string CellType => "CheckBox";
}

/// <summary>Shows the item's value as text; edits it by picking among ItemsSource.</summary>
public class DataGridComboBoxColumn : DataGridColumn
{
    /// <summary>
    /// Only ItemsSource is offered here, with no DisplayMemberPath or ValueMemberPath as the
    /// Syncfusion combo box column has, so the edit renderer writes the picked item itself into the
    /// mapped member.
    /// </summary>
    public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(System.Collections.IEnumerable), typeof(DataGridComboBoxColumn));

    public System.Collections.IEnumerable ItemsSource { get => (System.Collections.IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }

    internal override string CellType => "ComboBox";
}

public class DataGridTemplateColumn : DataGridColumn
{
    public static readonly BindableProperty EditTemplateProperty = BindableProperty.Create(nameof(EditTemplate), typeof(DataTemplate), typeof(DataGridTemplateColumn));

    /// <summary>Content of a cell in edit mode.</summary>
    public DataTemplate EditTemplate { get => (DataTemplate)GetValue(EditTemplateProperty); set => SetValue(EditTemplateProperty, value); }

    internal override string CellType => "Template";
}
