// Stand-in for Syncfusion.Maui.Calendar.SfCalendar (package not served here): a month shown as day
// buttons under a header with the previous and next month buttons. Tapping a day selects it: SelectedDate
// (two-way) takes it and SelectionChanged is raised with the new and the old date.
// A date set from code (or through a binding) is shown but raises no SelectionChanged.
using System.Globalization;
using Syncfusion.Maui.Core;

namespace Syncfusion.Maui.Calendar;

public class CalendarSelectionChangedEventArgs : EventArgs
{
    internal CalendarSelectionChangedEventArgs(object newValue, object oldValue)
    {
        NewValue = newValue;
        OldValue = oldValue;
    }

    /// <summary>The date now selected (a DateTime, or null).</summary>
    public object NewValue { get; }
    public object OldValue { get; }
}

public class SfCalendar : ContentView
{
    public static readonly BindableProperty SelectedDateProperty = BindableProperty.Create(nameof(SelectedDate), typeof(DateTime?), typeof(SfCalendar), null, BindingMode.TwoWay, propertyChanged: OnSelectedDateChanged);
    public static readonly BindableProperty DisplayDateProperty = BindableProperty.Create(nameof(DisplayDate), typeof(DateTime), typeof(SfCalendar), DateTime.Today, propertyChanged: (b, o, n) => ((SfCalendar)b).Draw());
    /// <summary>
    /// SelectionMode is stored but nothing here reads it, so each tap selects one date in every
    /// mode, unlike the real SfCalendar, which keeps several dates in Multiple mode and a date
    /// range in Range mode.
    /// </summary>
    public static readonly BindableProperty SelectionModeProperty = BindableProperty.Create(nameof(SelectionMode), typeof(CalendarSelectionMode), typeof(SfCalendar), CalendarSelectionMode.Single);
    public static readonly BindableProperty SelectionBackgroundProperty = Look(nameof(SelectionBackground), typeof(Brush));
    public static readonly BindableProperty TodayHighlightBrushProperty = Look(nameof(TodayHighlightBrush), typeof(Brush));
    public static readonly BindableProperty ShowActionButtonsProperty = BindableProperty.Create(nameof(ShowActionButtons), typeof(bool), typeof(SfCalendar), false);
    public static readonly BindableProperty MonthViewProperty = Look(nameof(MonthView), typeof(CalendarMonthView));
    public static readonly BindableProperty YearViewProperty = Look(nameof(YearView), typeof(CalendarYearView));

    private readonly Label title = new() { HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center, FontAttributes = FontAttributes.Bold };
    private readonly Grid days = new() { RowSpacing = 2, ColumnSpacing = 2 };

    public SfCalendar()
    {
        SfControl.CheckLicense();
        MonthView = new CalendarMonthView();
        YearView = new CalendarYearView();
        for (var c = 0; c < 7; c++)
            days.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Star));
        var header = new Grid { ColumnDefinitions = { new(GridLength.Auto), new(GridLength.Star), new(GridLength.Auto) } };
        header.Add(new Button { Text = "‹", BackgroundColor = Colors.Transparent, TextColor = Colors.Black, Command = new Command(() => DisplayDate = DisplayDate.AddMonths(-1)) }, 0, 0);
        header.Add(title, 1, 0);
        header.Add(new Button { Text = "›", BackgroundColor = Colors.Transparent, TextColor = Colors.Black, Command = new Command(() => DisplayDate = DisplayDate.AddMonths(1)) }, 2, 0);
        Content = new VerticalStackLayout { Spacing = 4, Children = { header, days } };
        Draw();
    }

    private static BindableProperty Look(string name, Type type) =>
        BindableProperty.Create(name, type, typeof(SfCalendar), propertyChanged: (b, o, n) =>
        {
            var calendar = (SfCalendar)b;
            if (o is BindableObject oldSettings) oldSettings.PropertyChanged -= calendar.OnSettingsChanged;
            if (n is CalendarViewSettings newSettings) newSettings.PropertyChanged += calendar.OnSettingsChanged;
            calendar.Draw();
        });

    public DateTime? SelectedDate { get => (DateTime?)GetValue(SelectedDateProperty); set => SetValue(SelectedDateProperty, value); }
    /// <summary>A date of the month shown.</summary>
    public DateTime DisplayDate { get => (DateTime)GetValue(DisplayDateProperty); set => SetValue(DisplayDateProperty, value); }
    public CalendarSelectionMode SelectionMode { get => (CalendarSelectionMode)GetValue(SelectionModeProperty); set => SetValue(SelectionModeProperty, value); }
    public Brush SelectionBackground { get => (Brush)GetValue(SelectionBackgroundProperty); set => SetValue(SelectionBackgroundProperty, value); }
    /// <summary>Colour of today's date.</summary>
    public Brush TodayHighlightBrush { get => (Brush)GetValue(TodayHighlightBrushProperty); set => SetValue(TodayHighlightBrushProperty, value); }
    /// <summary>Whether OK/Cancel buttons confirm the selection; the stand-in selects on the tap itself.</summary>
    public bool ShowActionButtons { get => (bool)GetValue(ShowActionButtonsProperty); set => SetValue(ShowActionButtonsProperty, value); }
    public CalendarMonthView MonthView { get => (CalendarMonthView)GetValue(MonthViewProperty); set => SetValue(MonthViewProperty, value); }
    public CalendarYearView YearView { get => (CalendarYearView)GetValue(YearViewProperty); set => SetValue(YearViewProperty, value); }

    public event EventHandler<CalendarSelectionChangedEventArgs> SelectionChanged;

    private void OnSettingsChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) => Draw();

    private static void OnSelectedDateChanged(BindableObject bindable, object oldValue, object newValue)
    {
        var calendar = (SfCalendar)bindable;
        if (newValue is DateTime date && (date.Year != calendar.DisplayDate.Year || date.Month != calendar.DisplayDate.Month))
            calendar.DisplayDate = date;
        else
            calendar.Draw();
    }

    /// <summary>A tap on a day: selects it and raises SelectionChanged (a date set from code raises nothing).</summary>
    private void SelectByTap(DateTime date)
    {
        var oldValue = SelectedDate;
        SelectedDate = date;
        SelectionChanged?.Invoke(this, new CalendarSelectionChangedEventArgs(date, oldValue));
    }

    /// <summary>Lays the displayed month out: the weekday names, then a button per day.</summary>
    private void Draw()
    {
        if (MonthView == null)
            return;
        var culture = CultureInfo.CurrentCulture;
        var month = new DateTime(DisplayDate.Year, DisplayDate.Month, 1);
        title.Text = culture.TextInfo.ToTitleCase(month.ToString("MMMM yyyy", culture));
        days.Children.Clear();
        days.RowDefinitions.Clear();
        for (var r = 0; r < 7; r++)
            days.RowDefinitions.Add(new RowDefinition(GridLength.Auto));
        var firstDay = MonthView.FirstDayOfWeek;
        for (var c = 0; c < 7; c++)
            days.Add(new Label { Text = culture.DateTimeFormat.GetAbbreviatedDayName((DayOfWeek)(((int)firstDay + c) % 7)), HorizontalTextAlignment = TextAlignment.Center }, c, 0);
        var offset = ((int)month.DayOfWeek - (int)firstDay + 7) % 7;
        var count = DateTime.DaysInMonth(month.Year, month.Month);
        for (var d = 0; d < count; d++)
        {
            var date = month.AddDays(d);
            var button = new Button { Text = (d + 1).ToString(culture), Padding = 0, BackgroundColor = Colors.Transparent, TextColor = Colors.Black, Command = new Command(() => SelectByTap(date)) };
            MonthView.TextStyle?.Apply(button);
            if (date == DateTime.Today)
            {
                if (TodayHighlightBrush is SolidColorBrush today) button.TextColor = today.Color;
                MonthView.TodayTextStyle?.Apply(button);
                if (MonthView.TodayBackground != null) button.Background = MonthView.TodayBackground;
            }
            if (SelectedDate?.Date == date)
            {
                button.Background = SelectionBackground ?? new SolidColorBrush(Colors.DodgerBlue);
                MonthView.SelectionTextStyle?.Apply(button);
            }
            days.Add(button, (offset + d) % 7, 1 + (offset + d) / 7);
        }
    }
}
