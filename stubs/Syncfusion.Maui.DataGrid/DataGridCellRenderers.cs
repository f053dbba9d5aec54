// Stand-in for the cell renderers of Syncfusion.Maui.DataGrid (package not served here): what builds the
// content of a cell for each column type, kept in SfDataGrid.CellRenderers under the column's cell type
// ("Text", "Numeric", "ComboBox", "Template", "CheckBox") so the app can swap one (CheckBoxExts.cs).
namespace Syncfusion.Maui.DataGrid;

public abstract class DataGridCellRenderer
{
    /// <summary>The view shown in the cell when it is not being edited.</summary>
    internal abstract View CreateDisplayView(DataColumnBase dataColumn, DataGridCell cell);

    /// <summary>The view shown in the cell while it is edited; null when the cell cannot be edited.</summary>
    internal virtual View CreateEditView(DataColumnBase dataColumn) => null;
}

/// <summary>Text, numeric and combo box cells: the mapped value as a label, edited in an entry.</summary>
internal sealed class DataGridTextCellRenderer : DataGridCellRenderer
{
    internal override View CreateDisplayView(DataColumnBase dataColumn, DataGridCell cell)
    {
        var column = dataColumn.DataGridColumn;
        var label = new Label
        {
            HorizontalTextAlignment = column.CellTextAlignment,
            VerticalTextAlignment = TextAlignment.Center,
            LineBreakMode = column.LineBreakMode,
        };
        if (!string.IsNullOrEmpty(column.MappingName))
        {
            // The mapped value is read twice per cell, once to measure it and once by the label to draw
            // it: the app's rows that hand out one value per read give each value twice for this
            // (ElementListeStatistiques, CatTechn_OneByOne).
            label.MinimumWidthRequest = Math.Min(300, 7 * Syncfusion.Maui.Core.SfControl.GetPathText(dataColumn.RowData, column.MappingName).Length);
            label.SetBinding(Label.TextProperty, new Binding(column.MappingName, stringFormat: column.StringFormat));
        }
        label.SetBinding(Label.FontFamilyProperty, new Binding(nameof(DataGridCell.FontFamily), source: cell));
        label.SetBinding(Label.FontAttributesProperty, new Binding(nameof(DataGridCell.FontAttributes), source: cell));
        return label;
    }

    internal override View CreateEditView(DataColumnBase dataColumn)
    {
        var column = dataColumn.DataGridColumn;
        if (string.IsNullOrEmpty(column.MappingName))
            return null;
        if (column is DataGridComboBoxColumn comboColumn)
        {
            var picker = new Picker { ItemsSource = comboColumn.ItemsSource as System.Collections.IList };
            picker.SetBinding(Picker.SelectedItemProperty, new Binding(column.MappingName, BindingMode.TwoWay));
            return picker;
        }
        var entry = new Entry { HorizontalTextAlignment = column.CellTextAlignment };
        if (column is DataGridNumericColumn)
            entry.Keyboard = Keyboard.Numeric;
        entry.SetBinding(Entry.TextProperty, new Binding(column.MappingName, BindingMode.TwoWay));
        return entry;
    }
}

/// <summary>Template cells: the column's CellTemplate, and its EditTemplate while edited.</summary>
internal sealed class DataGridTemplateCellRenderer : DataGridCellRenderer
{
    internal override View CreateDisplayView(DataColumnBase dataColumn, DataGridCell cell) =>
        Inflate(dataColumn.DataGridColumn.CellTemplate, dataColumn);

    internal override View CreateEditView(DataColumnBase dataColumn) =>
        dataColumn.DataGridColumn is DataGridTemplateColumn { EditTemplate: not null } column
            ? Inflate(column.EditTemplate, dataColumn)
            : null;

    private static View Inflate(DataTemplate template, DataColumnBase dataColumn)
    {
        if (template is DataTemplateSelector selector)
            template = selector.SelectTemplate(dataColumn.RowData, dataColumn.DataGrid);
        return template?.CreateContent() switch
        {
            View view => view,
            ViewCell viewCell => viewCell.View,
            _ => null,
        };
    }
}

/// <summary>Check box cells: a CheckBox bound to the mapped boolean, in a StackLayout.</summary>
public class DataGridCheckBoxCellRenderer : DataGridCellRenderer
{
    internal override View CreateDisplayView(DataColumnBase dataColumn, DataGridCell cell)
    {
        var view = new StackLayout
        {
            Orientation = StackOrientation.Horizontal,
            HorizontalOptions = dataColumn.DataGridColumn.CellTextAlignment switch
            {
                TextAlignment.Center => LayoutOptions.Center,
                TextAlignment.End => LayoutOptions.End,
                _ => LayoutOptions.Start,
            },
            VerticalOptions = LayoutOptions.Center,
        };
        OnInitializeDisplayView(dataColumn, view);
        return view;
    }

    /// <summary>Puts the cell's CheckBox in <paramref name="view"/>; it can be ticked when the grid and the column allow editing.</summary>
    protected virtual void OnInitializeDisplayView(DataColumnBase dataColumn, StackLayout view)
    {
        var column = dataColumn.DataGridColumn;
        var checkBox = new CheckBox { IsEnabled = dataColumn.DataGrid.AllowEditing && column.AllowEditing };
        if (!string.IsNullOrEmpty(column.MappingName))
            checkBox.SetBinding(CheckBox.IsCheckedProperty, new Binding(column.MappingName, BindingMode.TwoWay));
        view.Children.Add(checkBox);
    }
}
