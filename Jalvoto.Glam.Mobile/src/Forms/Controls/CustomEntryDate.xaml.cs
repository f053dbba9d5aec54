/*
 * Wraps a Syncfusion date picker in a labelled grid and exposes bindable properties for its text,
 * dates, range and layout. A change to the selected date rearranges the layout. A null date keeps
 * the picker showing and, when the label is turned off, stretches the picker across three columns
 * to the width last received through ParentWidth. Minimum and maximum dates are passed straight to
 * the picker. After any property change, the label gains a trailing asterisk while the field is
 * required.
 */
using Syncfusion.Maui.Inputs;

namespace Jalvoto.Glam.Mobile.Forms.Controls;

public partial class CustomEntryDate : Grid
{
    #region Bindable Properties
    public static readonly BindableProperty LabelTextProperty = BindableProperty.Create(
        nameof(LabelText),
        typeof(String),
        typeof(CustomEntryDate),
        string.Empty);

    public static readonly BindableProperty PlacingHolderProperty = BindableProperty.Create(
        nameof(PlacingHolder),
        typeof(String),
        typeof(CustomEntryDate),
        string.Empty);

    public static readonly BindableProperty BorderHeightRequestProperty = BindableProperty.Create(
        nameof(BorderHeightRequest),
        typeof(double),
        typeof(CustomEntryDate),
        null);

    public static readonly BindableProperty SelectionChangedCommandProperty = BindableProperty.Create(
        nameof(SelectionChangedCommand),
        typeof(System.Windows.Input.ICommand),
        typeof(CustomEntryDate),
        default(System.Windows.Input.ICommand));

    public static readonly BindableProperty DatePickerWidthProperty = BindableProperty.Create(
        nameof(DatePickerWidth),
        typeof(double),
        typeof(CustomEntryDate),
        150.0);

    /// <summary>
    /// The NaN default means no width has been pushed yet. The change callback copies each new
    /// width into datepickerRowWidth, which the null-date layout uses later.
    /// </summary>
    public static readonly BindableProperty ParentWidthProperty = BindableProperty.Create(
        nameof(ParentWidth),
        typeof(double),
        typeof(CustomEntryDate),
        double.NaN,
        propertyChanged: OnParentWidthChanged);

    private static void OnParentWidthChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is CustomEntryDate control && oldValue is double oldValueas && newValue is double newValueas)
        {
            // NaN never equals itself, so the first real width after the default always passes. A
            // repeat of the same width, such as 320 followed by 320, is skipped.
            if (oldValueas != newValueas)
            {
                control.datepickerRowWidth = newValueas;
            }
        }
    }

    public static readonly BindableProperty RequiredValueProperty = BindableProperty.Create(
        propertyName: "RequiredValue",
        returnType: typeof(DateTime?),
        declaringType: typeof(CustomEntryDate),
        defaultValue: default(DateTime?),
        defaultBindingMode: BindingMode.TwoWay
    );

    public static readonly BindableProperty IsRequiredProperty = BindableProperty.Create(
      nameof(IsRequired),
      typeof(bool),
      typeof(CustomEntryDate),
      false,
      propertyChanged: ISRequiredPropertyChanged);

    public static readonly BindableProperty DatePickerFilterPointProperty = BindableProperty.Create(
        nameof(DatePickerFilterPoint),
        typeof(List<GridLayoutFilter>),
        typeof(CustomEntryDate),
        null);

    public static readonly BindableProperty CustomLabelFontAttributesProperty = BindableProperty.Create(
        nameof(CustomLabelFontAttributes),
        typeof(FontAttributes),
        typeof(CustomEntryDate));

    /// <summary>
    /// Two-way by default, and every change, including a reset to null, runs
    /// OnSelectedDatePropertyChanged to redo the layout.
    /// </summary>
    public static readonly BindableProperty SelectedDateProperty = BindableProperty.Create(
        propertyName: "SelectedDate",
        returnType: typeof(DateTime?),
        declaringType: typeof(CustomEntryDate),
        defaultValue: default(DateTime?),
        defaultBindingMode: BindingMode.TwoWay,
        propertyChanged: OnSelectedDatePropertyChanged
    );

    static void OnSelectedDatePropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        var control = (CustomEntryDate)bindable;

        control.DatePickerColumn.WidthRequest = 150;


        // Dropping any IsVisible binding on the picker keeps a bound value from overriding the
        // visibility set below.
        control.DatePicker.RemoveBinding(IsVisibleProperty);

        // A null date means nothing is picked, so the picker is forced visible and the error label
        // is hidden.
        if (newValue == null)
        {
            control.DatePickerRow.HeightRequest = 50;
            control.DatePickerColumn.WidthRequest = 150;

            // With the label turned off, the picker takes its place with span 3 and the width
            // saved from ParentWidth, which stays NaN until a width has been set.
            if (!control.ShowLabel)
            {
                control.CustomLabel.IsVisible = false;
                control.datepickerCol.Span = 3;
                control.DatePickerColumn.WidthRequest = control.datepickerRowWidth;
            }
            control.ErrorLabel.IsVisible = false;
            control.DatePicker.IsVisible = true;
        }
        else
        {
            // A chosen date restores the fixed 50 by 150 size and shows the label.
            control.DatePickerRow.HeightRequest = 50;
            control.DatePickerColumn.WidthRequest = 150;

            control.CustomLabel.IsVisible = true;
            control.ErrorLabel.IsVisible = false;
        }

    }

    public static readonly BindableProperty DateFormatProperty = BindableProperty.Create(
     nameof(DateFormat),
     typeof(String),
     typeof(CustomEntryDate),
     "d");

    public static readonly BindableProperty ShowLabelProperty = BindableProperty.Create(
        nameof(ShowLabel),
        typeof(bool),
        typeof(CustomEntryDate),
        defaultValue: true);

    public static readonly BindableProperty DatePickerBackgroundColorProperty = BindableProperty.Create(
        nameof(DatePickerBackgroundColor),
        typeof(Color),
        typeof(CustomEntryDate),
        default(Color));

    /// <summary>
    /// The new modifier hides the inherited MarginProperty field with one owned by this control,
    /// defaulting to zero thickness.
    /// </summary>
    public static readonly new BindableProperty MarginProperty = BindableProperty.Create(
        nameof(Margin),
        typeof(Thickness),
        typeof(CustomEntryDate),
        new Thickness(0, 0, 0, 0)
    );

    /// <summary>
    /// The callback runs only on a change, so the default(DateTime) value is never pushed to the
    /// picker and only bounds that are set explicitly reach it.
    /// </summary>
    public static readonly BindableProperty MinimumDateProperty = BindableProperty.Create(
        propertyName: "MinimumDate",
        returnType: typeof(DateTime),
        declaringType: typeof(CustomEntryDate),
        defaultValue: default(DateTime),
        defaultBindingMode: BindingMode.TwoWay,
        propertyChanged: OnMinimumDatePropertyChanged
    );

    static void OnMinimumDatePropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is CustomEntryDate cust && newValue is DateTime minimumDate)
        {
            cust.DatePicker.MinimumDate = minimumDate;

        }
    }

    public static readonly BindableProperty MaximumDateProperty = BindableProperty.Create(
        propertyName: "MaximumDate",
        returnType: typeof(DateTime),
        declaringType: typeof(CustomEntryDate),
        defaultValue: default(DateTime),
        defaultBindingMode: BindingMode.TwoWay,
        propertyChanged: OnMaximumDatePropertyChanged
    );

    static void OnMaximumDatePropertyChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is CustomEntryDate cust && newValue is DateTime maximumDate)
        {
            cust.DatePicker.MaximumDate = maximumDate;

        }
    }
    #endregion

    #region Initialisation
    public CustomEntryDate()
    {
        InitializeComponent();
        // Called after InitializeComponent so the elements declared in markup exist first.
        SynchronizeHeights();
    }

    protected override void OnPropertyChanged(string? propertyName = null)
    {
        base.OnPropertyChanged(propertyName);

        // Setting LabelText raises this override again, and the EndsWith check stops the suffix
        // from being added twice. A null LabelText does not count as ending with the suffix, so it
        // becomes " *".
        if (IsRequired && LabelText?.EndsWith(" *") != true)
            LabelText += " *";
    }
    #endregion
}
