// Stand-in for Syncfusion.Maui.DataGrid.SfDataGrid (package not served here), built on a MAUI Grid in a
// ScrollView: a header row and one row per item of ItemsSource with a cell per column (the MappingName
// bound, template columns from their CellTemplate), sorted by SortColumnDescriptions (a header tap sorts
// where SortingMode and the column allow it), row heights asked through QueryRowHeight, the tapped row
// kept in SelectedItem, and cells edited in place where AllowEditing is on.
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using Syncfusion.Maui.Core;
using Syncfusion.Maui.Data;

namespace Syncfusion.Maui.DataGrid;

[ContentProperty(nameof(Columns))]
public class SfDataGrid : ContentView
{
    public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(object), typeof(SfDataGrid), propertyChanged: OnItemsSourceChanged);
    public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(SfDataGrid), null, BindingMode.TwoWay, propertyChanged: (b, o, n) => ((SfDataGrid)b).ShowSelection());
    public static readonly BindableProperty AutoGenerateColumnsModeProperty = Layout(nameof(AutoGenerateColumnsMode), typeof(AutoGenerateColumnsMode), AutoGenerateColumnsMode.Reset);
    public static readonly BindableProperty ColumnWidthModeProperty = Layout(nameof(ColumnWidthMode), typeof(ColumnWidthMode), ColumnWidthMode.None);
    public static readonly BindableProperty SortingModeProperty = Layout(nameof(SortingMode), typeof(DataGridSortingMode), DataGridSortingMode.None);
    public static readonly BindableProperty HeaderRowHeightProperty = Layout(nameof(HeaderRowHeight), typeof(double), 48d);
    public static readonly BindableProperty RowHeightProperty = Layout(nameof(RowHeight), typeof(double), 48d);
    public static readonly BindableProperty AllowEditingProperty = Layout(nameof(AllowEditing), typeof(bool), false);
    public static readonly BindableProperty HeaderGridLinesVisibilityProperty = Layout(nameof(HeaderGridLinesVisibility), typeof(GridLinesVisibility), GridLinesVisibility.Both);
    public static readonly BindableProperty GridLinesVisibilityProperty = Layout(nameof(GridLinesVisibility), typeof(GridLinesVisibility), GridLinesVisibility.Horizontal);
    public static readonly BindableProperty SelectionModeProperty = Layout(nameof(SelectionMode), typeof(DataGridSelectionMode), DataGridSelectionMode.None);
    public static readonly BindableProperty NavigationModeProperty = BindableProperty.Create(nameof(NavigationMode), typeof(DataGridNavigationMode), typeof(SfDataGrid), DataGridNavigationMode.Cell);
    public static readonly BindableProperty EditTapActionProperty = Layout(nameof(EditTapAction), typeof(DataGridTapAction), DataGridTapAction.OnDoubleTap);
    public static readonly BindableProperty AllowKeyboardNavigationProperty = BindableProperty.Create(nameof(AllowKeyboardNavigation), typeof(bool), typeof(SfDataGrid), true);

    private static readonly Color SelectionColor = Color.FromRgba(0, 120, 215, 40);
    private static readonly Color GridLineColor = Color.FromRgb(224, 224, 224);

    private readonly Grid table = new() { RowSpacing = 0, ColumnSpacing = 0 };
    private readonly List<DataGridCell[]> rowCells = new();
    private readonly List<DataGridColumn> shownColumns = new();
    private readonly List<RecordEntry> records = new();
    private readonly List<object> selectedRows = new();
    private INotifyCollectionChanged observedItems;
    private bool building;
    private DataGridCell currentCell;
    private DataGridCell editedCell;

    public SfDataGrid()
    {
        SfControl.CheckLicense();
        Columns = new ColumnCollection();
        Columns.CollectionChanged += OnColumnsChanged;
        SortColumnDescriptions = new ObservableCollection<SortColumnDescription>();
        SortColumnDescriptions.CollectionChanged += (s, e) => Refresh();
        // The Numeric and ComboBox cell types are drawn and edited here by the text renderer,
        // whereas the library gives them their own renderers.
        CellRenderers = new Dictionary<string, DataGridCellRenderer>
        {
            ["Text"] = new DataGridTextCellRenderer(),
            ["Numeric"] = new DataGridTextCellRenderer(),
            ["ComboBox"] = new DataGridTextCellRenderer(),
            ["Template"] = new DataGridTemplateCellRenderer(),
            ["CheckBox"] = new DataGridCheckBoxCellRenderer(),
        };
        View = new RecordView(records);
        Content = new ScrollView { Orientation = ScrollOrientation.Both, Content = table };
    }

    private static BindableProperty Layout(string name, Type type, object defaultValue) =>
        BindableProperty.Create(name, type, typeof(SfDataGrid), defaultValue, propertyChanged: (b, o, n) => ((SfDataGrid)b).Refresh());

    /// <summary>The items shown, one row each (any IEnumerable; INotifyCollectionChanged is followed).</summary>
    public object ItemsSource { get => GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
    /// <summary>Item of the last selected row.</summary>
    public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }
    public AutoGenerateColumnsMode AutoGenerateColumnsMode { get => (AutoGenerateColumnsMode)GetValue(AutoGenerateColumnsModeProperty); set => SetValue(AutoGenerateColumnsModeProperty, value); }
    public ColumnWidthMode ColumnWidthMode { get => (ColumnWidthMode)GetValue(ColumnWidthModeProperty); set => SetValue(ColumnWidthModeProperty, value); }
    public DataGridSortingMode SortingMode { get => (DataGridSortingMode)GetValue(SortingModeProperty); set => SetValue(SortingModeProperty, value); }
    public double HeaderRowHeight { get => (double)GetValue(HeaderRowHeightProperty); set => SetValue(HeaderRowHeightProperty, value); }
    public double RowHeight { get => (double)GetValue(RowHeightProperty); set => SetValue(RowHeightProperty, value); }
    public bool AllowEditing { get => (bool)GetValue(AllowEditingProperty); set => SetValue(AllowEditingProperty, value); }
    public GridLinesVisibility HeaderGridLinesVisibility { get => (GridLinesVisibility)GetValue(HeaderGridLinesVisibilityProperty); set => SetValue(HeaderGridLinesVisibilityProperty, value); }
    public GridLinesVisibility GridLinesVisibility { get => (GridLinesVisibility)GetValue(GridLinesVisibilityProperty); set => SetValue(GridLinesVisibilityProperty, value); }
    public DataGridSelectionMode SelectionMode { get => (DataGridSelectionMode)GetValue(SelectionModeProperty); set => SetValue(SelectionModeProperty, value); }
    /// <summary>Row: a tap selects the row; Cell: it also makes the tapped cell current (a second tap on it edits it).</summary>
    public DataGridNavigationMode NavigationMode { get => (DataGridNavigationMode)GetValue(NavigationModeProperty); set => SetValue(NavigationModeProperty, value); }
    public DataGridTapAction EditTapAction { get => (DataGridTapAction)GetValue(EditTapActionProperty); set => SetValue(EditTapActionProperty, value); }
    public bool AllowKeyboardNavigation { get => (bool)GetValue(AllowKeyboardNavigationProperty); set => SetValue(AllowKeyboardNavigationProperty, value); }

    public ColumnCollection Columns { get; }
    public ObservableCollection<SortColumnDescription> SortColumnDescriptions { get; }
    /// <summary>Renderers by cell type ("Text", "Numeric", "ComboBox", "Template", "CheckBox").</summary>
    public Dictionary<string, DataGridCellRenderer> CellRenderers { get; }
    /// <summary>The records in display order.</summary>
    public ICollectionViewAdv View { get; }

    /// <summary>Raised for each row as the rows are laid out (header row 0, then the records).</summary>
    public event EventHandler<DataGridQueryRowHeightEventArgs> QueryRowHeight;
    public event EventHandler<DataGridSelectionChangedEventArgs> SelectionChanged;
    public event EventHandler<DataGridCellTappedEventArgs> CellTapped;

    /// <summary>Height that fits the text of row <paramref name="rowIndex"/> (0 = header), wrapped to the column widths.</summary>
    public double GetRowHeight(int rowIndex) => MeasureRowHeight(rowIndex, wrapText: true, null);

    internal double MeasureRowHeight(int rowIndex, bool wrapText, ICollection<string> excludedColumns)
    {
        const double fontSize = 14, lineHeight = fontSize + 6;
        if (rowIndex <= 0)
            return HeaderRowHeight;
        if (rowIndex > records.Count)
            return RowHeight;
        var item = records[rowIndex - 1].Data;
        double height = 0;
        foreach (var column in shownColumns)
        {
            if (excludedColumns != null && excludedColumns.Contains(column.MappingName))
                continue;
            var text = column is DataGridCheckBoxColumn ? string.Empty : SfControl.GetPathText(item, column.MappingName);
            double lines = 0;
            foreach (var line in text.Split(new[] { "\r\n", "\r", "\n" }, StringSplitOptions.None))
            {
                var width = column.Width > 0 ? column.Width : 150;
                var charsPerLine = Math.Max(1, Math.Floor((width - column.CellPadding.HorizontalThickness) / (fontSize * 0.6)));
                lines += wrapText ? Math.Max(1, Math.Ceiling(line.Length / charsPerLine)) : 1;
            }
            height = Math.Max(height, lines * lineHeight + column.CellPadding.VerticalThickness + 12);
        }
        return height > 0 ? height : RowHeight;
    }

    protected override void OnParentSet()
    {
        base.OnParentSet();
        Refresh();
    }

    protected override void OnBindingContextChanged()
    {
        base.OnBindingContextChanged();
        foreach (var column in Columns)
            SetInheritedBindingContext(column, BindingContext);
    }

    private static void OnItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
    {
        var grid = (SfDataGrid)bindable;
        if (grid.observedItems != null)
            grid.observedItems.CollectionChanged -= grid.OnItemsChanged;
        grid.observedItems = newValue as INotifyCollectionChanged;
        if (grid.observedItems != null)
            grid.observedItems.CollectionChanged += grid.OnItemsChanged;
        grid.Refresh();
    }

    private void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e) => Refresh();

    private void OnColumnsChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        foreach (DataGridColumn column in e.OldItems ?? Array.Empty<DataGridColumn>())
            column.PropertyChanged -= OnColumnPropertyChanged;
        foreach (DataGridColumn column in e.NewItems ?? Array.Empty<DataGridColumn>())
        {
            column.PropertyChanged += OnColumnPropertyChanged;
            SetInheritedBindingContext(column, BindingContext);
        }
        Refresh();
    }

    private void OnColumnPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName != BindingContextProperty.PropertyName)
            Refresh();
    }

    /// <summary>Lays the header and the rows out again from ItemsSource, the columns and the sort.</summary>
    private void Refresh()
    {
        // Nothing is laid out before the grid is in a page: XAML sets the properties one by one first.
        if (building || Parent == null || Columns == null)
            return;
        building = true;
        try
        {
            editedCell = currentCell = null;
            table.Children.Clear();
            table.RowDefinitions.Clear();
            table.ColumnDefinitions.Clear();
            rowCells.Clear();
            shownColumns.Clear();
            shownColumns.AddRange(Columns);

            var items = SfControl.ToList(ItemsSource);
            if (shownColumns.Count == 0 && AutoGenerateColumnsMode != AutoGenerateColumnsMode.None && items.Count > 0)
                foreach (var property in items[0].GetType().GetProperties().Where(p => p.GetIndexParameters().Length == 0))
                    shownColumns.Add(new DataGridTextColumn { MappingName = property.Name, HeaderText = property.Name });

            records.Clear();
            records.AddRange(Sort(items).Select(item => new RecordEntry(item)));
            selectedRows.RemoveAll(item => !items.Contains(item));

            for (var c = 0; c < shownColumns.Count; c++)
                table.ColumnDefinitions.Add(new ColumnDefinition(ColumnWidth(shownColumns[c], c == shownColumns.Count - 1)));

            AddRow(HeaderRowHeight, 0);
            for (var c = 0; c < shownColumns.Count; c++)
                table.Add(CreateHeaderCell(shownColumns[c]), c, 0);

            // Every record gets its row of views at once, where the library creates rows only for
            // the visible area.
            for (var r = 0; r < records.Count; r++)
            {
                var rowIndex = r + 1;
                var args = new DataGridQueryRowHeightEventArgs(this, rowIndex, RowHeight);
                QueryRowHeight?.Invoke(this, args);
                AddRow(args.Handled ? args.Height : RowHeight, rowIndex);
                var cells = new DataGridCell[shownColumns.Count];
                for (var c = 0; c < shownColumns.Count; c++)
                {
                    cells[c] = CreateCell(new DataColumnBase(this, shownColumns[c], rowIndex, c, records[r].Data));
                    table.Add(cells[c], c, rowIndex);
                }
                rowCells.Add(cells);
            }
            ShowSelection();
        }
        finally
        {
            building = false;
        }
    }

    private void AddRow(double height, int rowIndex)
    {
        table.RowDefinitions.Add(new RowDefinition(new GridLength(height)));
        var lines = rowIndex == 0 ? HeaderGridLinesVisibility : GridLinesVisibility;
        if (shownColumns.Count > 0 && lines is GridLinesVisibility.Horizontal or GridLinesVisibility.Both)
        {
            var line = new BoxView { HeightRequest = 1, Color = GridLineColor, VerticalOptions = LayoutOptions.End, InputTransparent = true };
            table.Add(line, 0, rowIndex);
            Grid.SetColumnSpan(line, shownColumns.Count);
        }
    }

    private GridLength ColumnWidth(DataGridColumn column, bool isLast)
    {
        if (column.Width > 0)
        {
            var width = column.Width;
            if (column.MinimumWidth > 0) width = Math.Max(width, column.MinimumWidth);
            if (column.MaximumWidth > 0) width = Math.Min(width, column.MaximumWidth);
            return new GridLength(width);
        }
        return ColumnWidthMode switch
        {
            ColumnWidthMode.Fill => GridLength.Star,
            ColumnWidthMode.LastColumnFill when isLast => GridLength.Star,
            _ => GridLength.Auto,
        };
    }

    private IEnumerable<object> Sort(List<object> items)
    {
        IOrderedEnumerable<object> sorted = null;
        foreach (var description in SortColumnDescriptions.Where(d => !string.IsNullOrEmpty(d.ColumnName)))
        {
            Func<object, object> key = item => SfControl.GetPathValue(item, description.ColumnName);
            var descending = description.SortDirection == ListSortDirection.Descending;
            sorted = sorted == null
                ? (descending ? items.OrderByDescending(key, ValueComparer.Instance) : items.OrderBy(key, ValueComparer.Instance))
                : (descending ? sorted.ThenByDescending(key, ValueComparer.Instance) : sorted.ThenBy(key, ValueComparer.Instance));
        }
        return sorted ?? (IEnumerable<object>)items;
    }

    private View CreateHeaderCell(DataGridColumn column)
    {
        View content;
        if (column.HeaderTemplate != null)
            content = column.HeaderTemplate.CreateContent() as View;
        else
        {
            var sort = SortColumnDescriptions.FirstOrDefault(d => d.ColumnName == column.MappingName);
            var arrow = sort == null ? string.Empty : sort.SortDirection == ListSortDirection.Ascending ? " ▲" : " ▼";
            content = new Label
            {
                Text = (column.HeaderText ?? column.MappingName) + arrow,
                FontAttributes = FontAttributes.Bold,
                HorizontalTextAlignment = column.HeaderTextAlignment,
                VerticalTextAlignment = TextAlignment.Center,
                LineBreakMode = LineBreakMode.WordWrap,
            };
        }
        var header = new ContentView { Padding = column.HeaderPadding, Content = content };
        if (SortingMode != DataGridSortingMode.None && column.AllowSorting && !string.IsNullOrEmpty(column.MappingName))
            header.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => SortBy(column)) });
        return header;
    }

    /// <summary>A header tap: sorts ascending on the column, or reverses its sort when it is the one sorted on.</summary>
    private void SortBy(DataGridColumn column)
    {
        var current = SortColumnDescriptions.FirstOrDefault(d => d.ColumnName == column.MappingName);
        var direction = current?.SortDirection == ListSortDirection.Ascending ? ListSortDirection.Descending : ListSortDirection.Ascending;
        building = true;
        // Each header tap leaves a single sort description, even under SortingMode Multiple, where
        // the library can keep sorting on several columns.
        SortColumnDescriptions.Clear();
        SortColumnDescriptions.Add(new SortColumnDescription { ColumnName = column.MappingName, SortDirection = direction });
        building = false;
        Refresh();
    }

    private DataGridCell CreateCell(DataColumnBase dataColumn)
    {
        var column = dataColumn.DataGridColumn;
        var cell = new DataGridCell { DataColumn = dataColumn, Padding = column.CellPadding, BindingContext = dataColumn.RowData };
        if (column.CellStyle != null)
            cell.Style = column.CellStyle;
        cell.Content = CellRenderers.TryGetValue(column.CellType, out var renderer) ? renderer.CreateDisplayView(dataColumn, cell) : null;
        // Only cells that a tap can select or edit take taps; the others leave them to their content.
        if (SelectionMode != DataGridSelectionMode.None || (AllowEditing && column.AllowEditing))
            cell.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => OnCellTapped(cell)) });
        return cell;
    }

    private void OnCellTapped(DataGridCell cell)
    {
        var dataColumn = cell.DataColumn;
        var wasCurrent = currentCell == cell;
        if (editedCell != null && editedCell != cell)
            EndEdit();
        Select(dataColumn.RowData);
        CellTapped?.Invoke(this, new DataGridCellTappedEventArgs(dataColumn));
        // With EditTapAction OnDoubleTap, the library edits on a double tap; here, a tap on the
        // cell that is already current does it. The current cell is only kept in NavigationMode
        // Cell, so in Row mode that setting never starts an edit here.
        if (editedCell == null && AllowEditing && dataColumn.DataGridColumn.AllowEditing
            && (EditTapAction == DataGridTapAction.OnTap || wasCurrent)
            && CellRenderers.TryGetValue(dataColumn.DataGridColumn.CellType, out var renderer)
            && renderer.CreateEditView(dataColumn) is View editView)
        {
            editedCell = cell;
            cell.Content = editView;
        }
        if (NavigationMode == DataGridNavigationMode.Cell)
            currentCell = cell;
    }

    /// <summary>Leaves edit mode: the edited cell shows its value again.</summary>
    private void EndEdit()
    {
        var cell = editedCell;
        editedCell = null;
        if (cell != null && CellRenderers.TryGetValue(cell.DataColumn.DataGridColumn.CellType, out var renderer))
            cell.Content = renderer.CreateDisplayView(cell.DataColumn, cell);
    }

    private void Select(object item)
    {
        var removed = new List<object>();
        var added = new List<object>();
        switch (SelectionMode)
        {
            case DataGridSelectionMode.None:
                return;
            case DataGridSelectionMode.Single:
            case DataGridSelectionMode.SingleDeselect:
                if (selectedRows.Contains(item))
                {
                    if (SelectionMode == DataGridSelectionMode.Single)
                        return;
                    removed.Add(item);
                }
                else
                {
                    removed.AddRange(selectedRows);
                    added.Add(item);
                }
                break;
            default:
                if (selectedRows.Contains(item)) removed.Add(item); else added.Add(item);
                break;
        }
        selectedRows.RemoveAll(removed.Contains);
        selectedRows.AddRange(added);
        SelectedItem = selectedRows.LastOrDefault();
        ShowSelection();
        SelectionChanged?.Invoke(this, new DataGridSelectionChangedEventArgs(added, removed));
    }

    private void ShowSelection()
    {
        if (SelectedItem != null && !selectedRows.Contains(SelectedItem))
        {
            selectedRows.Clear();
            selectedRows.Add(SelectedItem);
        }
        else if (SelectedItem == null)
            selectedRows.Clear();
        for (var r = 0; r < rowCells.Count && r < records.Count; r++)
        {
            var selected = selectedRows.Contains(records[r].Data);
            foreach (var cell in rowCells[r])
                cell.BackgroundColor = selected ? SelectionColor : null;
        }
    }

    private sealed class RecordView : ICollectionViewAdv
    {
        public RecordView(IReadOnlyList<RecordEntry> records) => Records = records;
        public IReadOnlyList<RecordEntry> Records { get; }
    }

    /// <summary>Orders cell values: nulls first, then IComparable values, then by their text.</summary>
    private sealed class ValueComparer : IComparer<object>
    {
        public static readonly ValueComparer Instance = new();

        public int Compare(object x, object y)
        {
            if (x == null || y == null)
                return x == null ? (y == null ? 0 : -1) : 1;
            if (x.GetType() == y.GetType() && x is IComparable comparable)
                return comparable.CompareTo(y);
            return string.Compare(x.ToString(), y.ToString(), StringComparison.CurrentCultureIgnoreCase);
        }
    }
}

/// <summary>The columns of an SfDataGrid, in display order.</summary>
public class ColumnCollection : ObservableCollection<DataGridColumn>
{
    /// <summary>Removes the columns one by one, so the grid hears of each removed column.</summary>
    protected override void ClearItems()
    {
        while (Count > 0)
            RemoveAt(Count - 1);
    }
}

public class DataGridSelectionChangedEventArgs : EventArgs
{
    internal DataGridSelectionChangedEventArgs(IList<object> addedRows, IList<object> removedRows)
    {
        AddedRows = addedRows;
        RemovedRows = removedRows;
    }

    public IList<object> AddedRows { get; }
    public IList<object> RemovedRows { get; }
}

public class DataGridCellTappedEventArgs : EventArgs
{
    internal DataGridCellTappedEventArgs(DataColumnBase dataColumn)
    {
        Column = dataColumn.DataGridColumn;
        RowColumnIndex = (dataColumn.RowIndex, dataColumn.ColumnIndex);
        RowData = dataColumn.RowData;
    }

    public DataGridColumn Column { get; }
    public (int RowIndex, int ColumnIndex) RowColumnIndex { get; }
    public object RowData { get; }
}
