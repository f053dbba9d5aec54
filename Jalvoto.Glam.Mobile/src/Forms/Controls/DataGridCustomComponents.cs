/*
 * Defines Syncfusion data-grid column subclasses that set start alignment and header and cell
 * padding. Four of them (text, numeric, checkbox and template) also add a bindable SortDirection
 * flag and a HeaderClickCommand. When either property changes and the column already has header
 * text, the column swaps its HeaderTemplate for a horizontal layout. That layout holds the header
 * text, a second label whose text and visibility follow SortDirection through the two converters
 * at the end, and a tap recognizer bound to HeaderClickCommand. SortDirection is tri-state: null
 * hides the indicator label, and true or false picks one of two code points. HeaderText must be
 * set before either property changes, because the rebuild is skipped while HeaderText is empty.
 */
using Syncfusion.Maui.DataGrid;
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using Microsoft.Maui.Controls;
using System.Windows.Input;
using Jalvoto.Glam.Mobile.ViewModels;
using Microsoft.Maui;

namespace Jalvoto.Glam.Mobile.Forms.Controls;

// =============================================================================
// HEADERS
// =============================================================================

public class GridBaseTextColumn : DataGridTextColumn
{
    /// <summary>
    /// Sets only alignment and padding; the clickable header is built later, once
    /// HeaderClickCommand or SortDirection changes on a column whose HeaderText is not empty.
    /// </summary>
    public GridBaseTextColumn()
    {
        HeaderTextAlignment = TextAlignment.Start;
        CellTextAlignment = TextAlignment.Start;
        HeaderPadding = new Thickness(20, 0);
        CellPadding = new Thickness(20, 0);
    }

    /// <summary>
    /// Passes every property change straight to the base class with no extra handling.
    /// </summary>
    protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
    {
        base.OnPropertyChanged(propertyName);
    }

    /// <summary>
    /// Defaults to null with TwoWay as the default mode, so a binding without an explicit mode can
    /// also push a command set on the column back to its source; the change callback rebuilds the
    /// header template.
    /// </summary>
    public static readonly BindableProperty HeaderClickCommandProperty =
        BindableProperty.Create(
            nameof(HeaderClickCommand),
            typeof(ICommand),
            typeof(GridBaseTextColumn),
            null,
            BindingMode.TwoWay,
            propertyChanged: OnHeaderClickCommandChanged);

    public ICommand HeaderClickCommand
    {
        get { return (ICommand)GetValue(HeaderClickCommandProperty); }
        set { SetValue(HeaderClickCommandProperty, value); }
    }

    /// <summary>
    /// Tri-state sort flag: null means unsorted, true selects one indicator code point and false
    /// the other (see SortDirectionToIconConverter); TwoWay is the default binding mode.
    /// </summary>
    public static readonly BindableProperty SortDirectionProperty =
        BindableProperty.Create(
            nameof(SortDirection),
            typeof(bool?),
            typeof(GridBaseTextColumn),
            null,
            BindingMode.TwoWay,
            propertyChanged: OnSortDirectionChanged);

    public bool? SortDirection
    {
        get { return (bool?)GetValue(SortDirectionProperty); }
        set { SetValue(SortDirectionProperty, value); }
    }

    /// <summary>
    /// Rebuilds only when a non-null command arrives; clearing the command keeps the current
    /// template, whose tap binding then reads the null command from this column.
    /// </summary>
    private static void OnHeaderClickCommandChanged(BindableObject bindable, object oldValue, object newValue)
    {
        var column = (GridBaseTextColumn)bindable;

        // Déclencher la re-création du template
        if (newValue != null && !string.IsNullOrEmpty(column.HeaderText))
        {
            // Without header text there would be nothing to show, so the call waits until
            // HeaderText is set and a later change fires this callback.
            column.CreateClickableHeaderTemplate();
        }
    }

    /// <summary>
    /// Any change, including back to null, rebuilds the template when HeaderText is non-empty, so
    /// the header stays in sync even if the column was created before a command was supplied.
    /// </summary>
    private static void OnSortDirectionChanged(BindableObject bindable, object oldValue, object newValue)
    {
        var column = (GridBaseTextColumn)bindable;

        // Déclencher la re-création du template
        if (!string.IsNullOrEmpty(column.HeaderText))
        {
            column.CreateClickableHeaderTemplate();
        }
    }

    /// <summary>
    /// Replaces HeaderTemplate with a factory-built header; each time the grid inflates the
    /// template, a fresh layout, two labels and a tap recognizer are created.
    /// </summary>
    private void CreateClickableHeaderTemplate()
    {
        // HeaderText is read once here, outside the factory, so a later HeaderText change stays
        // invisible until another SortDirection or command change rebuilds the template.
        var originalHeaderText = this.HeaderText;

        // HeaderPadding and HeaderTextAlignment are read inside the factory instead, so they take
        // whatever value the column has when the template is inflated.
        this.HeaderTemplate = new DataTemplate(() =>
        {
            var layout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 10,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Padding = this.HeaderPadding
            };

            var headerLabel = new Label
            {
                Text = originalHeaderText,
                FontFamily = "Inter",
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = this.HeaderTextAlignment,
                VerticalOptions = LayoutOptions.Center
            };

            // This label carries only the sort indicator; its text and visibility come from the
            // bindings below, not from fixed values.
            var arrowLabel = new Label
            {
                FontSize = 12,
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
                FontFamily = "Fa",
            };

            arrowLabel.SetBinding(Label.TextProperty, new Binding(nameof(SortDirection), converter: new SortDirectionToIconConverter(), source: this));
            // With SortDirection null the converter yields false and the indicator is hidden;
            // either true or false makes it visible.
            arrowLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding(nameof(SortDirection), converter: new NullToBoolConverter(), source: this));

            layout.Children.Add(headerLabel);
            layout.Children.Add(arrowLabel);


            // Ajout du TapGestureRecognizer pour permettre le tri
            var tapGesture = new TapGestureRecognizer();
            // Bound to the column's own HeaderClickCommand, so a tap runs whatever command the
            // column holds at that moment; the whole layout, including both labels and padding, is
            // the tap target.
            tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(nameof(HeaderClickCommand), source: this));

            layout.GestureRecognizers.Add(tapGesture);

            return layout;
        });
    }
}

/// <summary>
/// Text column for the main column; its cells use a bold "Inter" style, but it has no sort flag,
/// header command or custom header template.
/// </summary>
public class GridMainTextColumn : DataGridTextColumn
{
    public GridMainTextColumn()
    {
        HeaderTextAlignment = TextAlignment.Start;
        CellTextAlignment = TextAlignment.Start;
        // Replaces any CellStyle the grid would otherwise apply with one that sets only the font
        // family and bold weight.
        CellStyle = new Style(typeof(DataGridCell))
        {
            Setters =
            {
                new Setter { Property = DataGridCell.FontFamilyProperty, Value = "Inter" },
                new Setter { Property = DataGridCell.FontAttributesProperty, Value = FontAttributes.Bold }
            }
        };
        HeaderPadding = new Thickness(20, 0);
        CellPadding = new Thickness(20, 0);
    }
}

// =============================================================================
// COMBOBOX
// =============================================================================

public class GridBaseComboBoxColumn : DataGridComboBoxColumn
{
    /// <summary>
    /// Combo-box column with the shared start alignment and 20-unit horizontal padding; it has no
    /// sort or header-click support.
    /// </summary>
    public GridBaseComboBoxColumn()
    {
        HeaderTextAlignment = TextAlignment.Start;
        CellTextAlignment = TextAlignment.Start;
        HeaderPadding = new Thickness(20, 0);
        CellPadding = new Thickness(20, 0);
    }
}

// =============================================================================
// NUMERIQUE
// =============================================================================

public class GridBaseNumericColumn : DataGridNumericColumn
{
    /// <summary>
    /// Unlike the other columns, header and cell padding are zero here, and the clickable header
    /// template reads that zero HeaderPadding.
    /// </summary>
    public GridBaseNumericColumn()
    {
        HeaderTextAlignment = TextAlignment.Start;
        CellTextAlignment = TextAlignment.Start;
        HeaderPadding = new Thickness(0, 0);
        CellPadding = new Thickness(0, 0);
    }

    /// <summary>
    /// Same tri-state contract as the text column: null hides the indicator, and true or false
    /// picks one of the two converter outputs.
    /// </summary>
    public static readonly BindableProperty SortDirectionProperty =
        BindableProperty.Create(
            nameof(SortDirection),
            typeof(bool?),
            typeof(GridBaseNumericColumn),
            null,
            BindingMode.TwoWay,
            propertyChanged: OnSortDirectionChanged);

    public bool? SortDirection
    {
        get { return (bool?)GetValue(SortDirectionProperty); }
        set { SetValue(SortDirectionProperty, value); }
    }

    /// <summary>
    /// Setting a non-null command on a column with header text triggers the template rebuild; null
    /// leaves the existing template in place.
    /// </summary>
    public static readonly BindableProperty HeaderClickCommandProperty =
        BindableProperty.Create(
            nameof(HeaderClickCommand),
            typeof(ICommand),
            typeof(GridBaseNumericColumn),
            null,
            BindingMode.TwoWay,
            propertyChanged: OnHeaderClickCommandChanged);

    public ICommand HeaderClickCommand
    {
        get { return (ICommand)GetValue(HeaderClickCommandProperty); }
        set { SetValue(HeaderClickCommandProperty, value); }
    }

    /// <summary>
    /// Rebuilds on every SortDirection change, null included, provided HeaderText is already
    /// non-empty.
    /// </summary>
    private static void OnSortDirectionChanged(BindableObject bindable, object oldValue, object newValue)
    {
        var column = (GridBaseNumericColumn) bindable;
        if (!string.IsNullOrEmpty(column.HeaderText))
        {
            column.CreateClickableHeaderTemplate();
        }
    }

    /// <summary>
    /// Both the command and the header text are required before a rebuild; a null command never
    /// triggers one.
    /// </summary>
    private static void OnHeaderClickCommandChanged(BindableObject bindable, object oldValue, object newValue)
    {
        var column = (GridBaseNumericColumn)bindable;
        if (newValue != null && !string.IsNullOrEmpty(column.HeaderText))
        {
            column.CreateClickableHeaderTemplate();
        }
    }

    private void CreateClickableHeaderTemplate()
    {
        // Snapshot of the header text; the generated header label will not track later HeaderText
        // edits.
        var originalHeaderText = this.HeaderText;

        this.HeaderTemplate = new DataTemplate(() =>
        {
            var layout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 10,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Padding = this.HeaderPadding
            };

            var headerLabel = new Label
            {
                Text = originalHeaderText,
                FontFamily = "Inter",
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = this.HeaderTextAlignment,
                VerticalOptions = LayoutOptions.Center
            };

            var arrowLabel = new Label
            {
                FontSize = 12,
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
                FontFamily = "Fa"
            };

            arrowLabel.SetBinding(Label.TextProperty, new Binding(nameof(SortDirection), converter: new SortDirectionToIconConverter(), source: this));
            arrowLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding(nameof(SortDirection), converter: new NullToBoolConverter(), source: this));

            layout.Children.Add(headerLabel);
            layout.Children.Add(arrowLabel);

            // Ajout du TapGestureRecognizer pour permettre le tri
            var tapGesture = new TapGestureRecognizer();
            // Tapping the header runs the column's current HeaderClickCommand; the command
            // receives no CommandParameter, so it must know by itself which column to sort.
            tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(nameof(HeaderClickCommand), source: this));
            
            layout.GestureRecognizers.Add(tapGesture);

            return layout;
        });
    }
}

// =============================================================================
// SWITCH
// =============================================================================

public class GridBaseSwitchColumn : DataGridCheckBoxColumn
{
    /// <summary>
    /// Checkbox-based column given the same 20-unit padding and start alignment as the text column,
    /// plus the clickable sorting header.
    /// </summary>
    public GridBaseSwitchColumn()
    {
        HeaderPadding = new Thickness(20, 0);
        CellPadding = new Thickness(20, 0);
        HeaderTextAlignment = TextAlignment.Start;
        CellTextAlignment = TextAlignment.Start;
    }

    /// <summary>
    /// Bindable command run when the header is tapped; TwoWay is the default binding mode, and a
    /// change rebuilds the header template.
    /// </summary>
    public static readonly BindableProperty HeaderClickCommandProperty =
        BindableProperty.Create(
            nameof(HeaderClickCommand),
            typeof(ICommand),
            typeof(GridBaseSwitchColumn),
            null,
            BindingMode.TwoWay,
            propertyChanged: OnHeaderClickCommandChanged);

    public ICommand HeaderClickCommand
    {
        get { return (ICommand)GetValue(HeaderClickCommandProperty); }
        set { SetValue(HeaderClickCommandProperty, value); }
    }

    /// <summary>
    /// Nullable sort flag shared by the indicator bindings; only a non-null value shows the
    /// indicator.
    /// </summary>
    public static readonly BindableProperty SortDirectionProperty =
        BindableProperty.Create(
            nameof(SortDirection),
            typeof(bool?),
            typeof(GridBaseSwitchColumn),
            null,
            BindingMode.TwoWay,
            propertyChanged: OnSortDirectionChanged);

    public bool? SortDirection
    {
        get { return (bool?)GetValue(SortDirectionProperty); }
        set { SetValue(SortDirectionProperty, value); }
    }

    /// <summary>
    /// Skips the rebuild for a null command or an empty HeaderText, so set HeaderText first when
    /// configuring the column in code.
    /// </summary>
    private static void OnHeaderClickCommandChanged(BindableObject bindable, object oldValue, object newValue)
    {
        var column = (GridBaseSwitchColumn)bindable;

        // Déclencher la re-création du template
        if (newValue != null && !string.IsNullOrEmpty(column.HeaderText))
        {
            column.CreateClickableHeaderTemplate();
        }
    }

    /// <summary>
    /// Any SortDirection change rebuilds once HeaderText exists; the indicator bindings would
    /// update on their own, but the rebuild also refreshes the snapshot of the header text.
    /// </summary>
    private static void OnSortDirectionChanged(BindableObject bindable, object oldValue, object newValue)
    {
        var column = (GridBaseSwitchColumn)bindable;

        // Déclencher la re-création du template
        if (!string.IsNullOrEmpty(column.HeaderText))
        {
            column.CreateClickableHeaderTemplate();
        }
    }

    /// <summary>
    /// Builds the same header as the other sortable columns: text label, indicator label and tap
    /// gesture inside one horizontal StackLayout with 10-unit spacing.
    /// </summary>
    private void CreateClickableHeaderTemplate()
    {
        var originalHeaderText = this.HeaderText;

        // A new DataTemplate is assigned on every rebuild, so the grid re-inflates the header from
        // this factory.
        this.HeaderTemplate = new DataTemplate(() =>
        {
            var layout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 10,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Padding = this.HeaderPadding
            };

            var headerLabel = new Label
            {
                Text = originalHeaderText,
                FontFamily = "Inter",
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = this.HeaderTextAlignment,
                VerticalOptions = LayoutOptions.Center
            };

            var arrowLabel = new Label
            {
                FontSize = 12,
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
                FontFamily = "Fa"
            };

            arrowLabel.SetBinding(Label.TextProperty, new Binding(nameof(SortDirection), converter: new SortDirectionToIconConverter(), source: this));
            arrowLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding(nameof(SortDirection), converter: new NullToBoolConverter(), source: this));

            layout.Children.Add(headerLabel);
            layout.Children.Add(arrowLabel);

            // Ajout du TapGestureRecognizer pour permettre le tri
            var tapGesture = new TapGestureRecognizer();
            tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(nameof(HeaderClickCommand), source: this));

            layout.GestureRecognizers.Add(tapGesture);

            return layout;
        });
    }
}


// =============================================================================
// TEMPLATE COLUMN
// =============================================================================

public class GridBaseTemplateColumn : DataGridTemplateColumn
{
    /// <summary>
    /// Template column whose cells come from the caller's CellTemplate; this constructor only adds
    /// alignment, padding and, once configured, the sortable header.
    /// </summary>
    public GridBaseTemplateColumn()
    {
        HeaderTextAlignment = TextAlignment.Start;
        CellTextAlignment = TextAlignment.Start;
        HeaderPadding = new Thickness(20, 0);
        CellPadding = new Thickness(20, 0);
    }

    /// <summary>
    /// Header-tap command; a non-null value rebuilds the header template when HeaderText is set.
    /// </summary>
    public static readonly BindableProperty HeaderClickCommandProperty =
        BindableProperty.Create(
            nameof(HeaderClickCommand),
            typeof(ICommand),
            typeof(GridBaseTemplateColumn),
            null,
            BindingMode.TwoWay,
            propertyChanged: OnHeaderClickCommandChanged);

    public ICommand HeaderClickCommand
    {
        get { return (ICommand)GetValue(HeaderClickCommandProperty); }
        set { SetValue(HeaderClickCommandProperty, value); }
    }

    /// <summary>
    /// Tri-state sort indicator flag whose default is null, so a fresh column shows no indicator.
    /// </summary>
    public static readonly BindableProperty SortDirectionProperty =
        BindableProperty.Create(
            nameof(SortDirection),
            typeof(bool?),
            typeof(GridBaseTemplateColumn),
            null,
            BindingMode.TwoWay,
            propertyChanged: OnSortDirectionChanged);

    public bool? SortDirection
    {
        get { return (bool?)GetValue(SortDirectionProperty); }
        set { SetValue(SortDirectionProperty, value); }
    }

    /// <summary>
    /// Rebuilds the header on every change of SortDirection once HeaderText is non-empty, null
    /// included.
    /// </summary>
    private static void OnSortDirectionChanged(BindableObject bindable, object oldValue, object newValue)
    {
        var column = (GridBaseTemplateColumn) bindable;

        // Déclencher la re-création du template
        if (!string.IsNullOrEmpty(column.HeaderText))
        {
            column.CreateClickableHeaderTemplate();
        }
    }

    /// <summary>
    /// Needs both a non-null command and existing header text; otherwise the header keeps its
    /// current template.
    /// </summary>
    private static void OnHeaderClickCommandChanged(BindableObject bindable, object oldValue, object newValue)
    {
        var column = (GridBaseTemplateColumn)bindable;

        // Déclencher la re-création du template
        if (newValue != null && !string.IsNullOrEmpty(column.HeaderText))
        {
            column.CreateClickableHeaderTemplate();
        }
    }

    /// <summary>
    /// Same construction as the other sortable columns; any change to the header layout has to be
    /// repeated in all four classes to keep them alike.
    /// </summary>
    private void CreateClickableHeaderTemplate()
    {
        var originalHeaderText = this.HeaderText;

        // The header text is captured before this lambda, while padding and alignment are read
        // from the column each time the template is inflated.
        this.HeaderTemplate = new DataTemplate(() =>
        {
            var layout = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 10,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Padding = this.HeaderPadding
            };

            var headerLabel = new Label
            {
                Text = originalHeaderText,
                FontFamily = "Inter",
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = this.HeaderTextAlignment,
                VerticalOptions = LayoutOptions.Center
            };

            var arrowLabel = new Label
            {
                FontFamily = "Fa",
                FontSize = 12,
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
            };

            arrowLabel.SetBinding(Label.TextProperty, new Binding(nameof(SortDirection), converter: new SortDirectionToIconConverter(), source: this));
            arrowLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding(nameof(SortDirection), converter: new NullToBoolConverter(), source: this));

            layout.Children.Add(headerLabel);
            layout.Children.Add(arrowLabel);

            // Ajout du TapGestureRecognizer pour permettre le tri
            var tapGesture = new TapGestureRecognizer();
            tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(nameof(HeaderClickCommand), source: this));

            layout.GestureRecognizers.Add(tapGesture);

            return layout;
        });
    }
}

// =============================================================================
// CONVERTER POUR L'ICÔNE DE DIRECTION
// =============================================================================

public class SortDirectionToIconConverter : IValueConverter
{
    /// <summary>
    /// Maps the nullable sort flag to a single code point for the indicator label, which uses the
    /// "Fa" font family.
    /// </summary>
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // The pattern match fails for null or any non-bool value, so those fall through to an
        // empty string.
        if (value is bool isDescending)
        {
            return !isDescending ? "\uF0D7" : "\uF0D8";
        }
        // Returned for null; the indicator is also hidden then by NullToBoolConverter, so the
        // empty text is not shown.
        return string.Empty;
    }

    /// <summary>
    /// Only one-way use is supported; a TwoWay binding through this converter would throw when
    /// writing back.
    /// </summary>
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotSupportedException();
    }
}

// =============================================================================
// CONVERTER NULL / BOOL
// =============================================================================

public class NullToBoolConverter : IValueConverter
{
    /// <summary>
    /// Turns any value into visibility: null gives false and anything else, including false, gives
    /// true.
    /// </summary>
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        return value != null;
    }

    /// <summary>
    /// Conversion back is unsupported and throws, so bindings using this converter must not write
    /// to their source.
    /// </summary>
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotSupportedException();
    }
}
