// Stand-in for the view settings of Syncfusion.Maui.Calendar (package not served here): the month and
// year views' first day of the week, colours and text styles, read by SfCalendar when it draws.
namespace Syncfusion.Maui.Calendar;

public enum CalendarSelectionMode { Single, Multiple, Range }

public class CalendarTextStyle : BindableObject
{
    public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(CalendarTextStyle));
    public static readonly BindableProperty FontFamilyProperty = BindableProperty.Create(nameof(FontFamily), typeof(string), typeof(CalendarTextStyle));
    public static readonly BindableProperty FontSizeProperty = BindableProperty.Create(nameof(FontSize), typeof(double), typeof(CalendarTextStyle), 14d);

    public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
    public string FontFamily { get => (string)GetValue(FontFamilyProperty); set => SetValue(FontFamilyProperty, value); }
    public double FontSize { get => (double)GetValue(FontSizeProperty); set => SetValue(FontSizeProperty, value); }

    internal void Apply(Button button)
    {
        if (TextColor != null) button.TextColor = TextColor;
        if (FontFamily != null) button.FontFamily = FontFamily;
        button.FontSize = FontSize;
    }
}

/// <summary>Text styles of a calendar view; a change of one of them is reported as a change of the view.</summary>
public abstract class CalendarViewSettings : BindableObject
{
    public static readonly BindableProperty TextStyleProperty = Style(nameof(TextStyle));
    public static readonly BindableProperty TodayTextStyleProperty = Style(nameof(TodayTextStyle));
    public static readonly BindableProperty SelectionTextStyleProperty = Style(nameof(SelectionTextStyle));

    protected CalendarViewSettings()
    {
        TextStyle = new CalendarTextStyle();
        TodayTextStyle = new CalendarTextStyle();
        SelectionTextStyle = new CalendarTextStyle { TextColor = Colors.White };
    }

    private static BindableProperty Style(string name) => BindableProperty.Create(name, typeof(CalendarTextStyle), typeof(CalendarViewSettings), propertyChanged: (b, o, n) =>
    {
        var settings = (CalendarViewSettings)b;
        if (o is CalendarTextStyle oldStyle) oldStyle.PropertyChanged -= settings.OnStyleChanged;
        if (n is CalendarTextStyle newStyle) newStyle.PropertyChanged += settings.OnStyleChanged;
    });

    public CalendarTextStyle TextStyle { get => (CalendarTextStyle)GetValue(TextStyleProperty); set => SetValue(TextStyleProperty, value); }
    public CalendarTextStyle TodayTextStyle { get => (CalendarTextStyle)GetValue(TodayTextStyleProperty); set => SetValue(TodayTextStyleProperty, value); }
    public CalendarTextStyle SelectionTextStyle { get => (CalendarTextStyle)GetValue(SelectionTextStyleProperty); set => SetValue(SelectionTextStyleProperty, value); }

    private void OnStyleChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) => OnPropertyChanged(nameof(TextStyle));
}

public class CalendarMonthView : CalendarViewSettings
{
    public static readonly BindableProperty FirstDayOfWeekProperty = BindableProperty.Create(nameof(FirstDayOfWeek), typeof(DayOfWeek), typeof(CalendarMonthView), DayOfWeek.Sunday);
    public static readonly BindableProperty TodayBackgroundProperty = BindableProperty.Create(nameof(TodayBackground), typeof(Brush), typeof(CalendarMonthView));

    public DayOfWeek FirstDayOfWeek { get => (DayOfWeek)GetValue(FirstDayOfWeekProperty); set => SetValue(FirstDayOfWeekProperty, value); }
    /// <summary>Background of today's cell.</summary>
    public Brush TodayBackground { get => (Brush)GetValue(TodayBackgroundProperty); set => SetValue(TodayBackgroundProperty, value); }
}

/// <summary>Settings of the year view (the months of a year); the stand-in shows the month view only.</summary>
public class CalendarYearView : CalendarViewSettings
{
}
