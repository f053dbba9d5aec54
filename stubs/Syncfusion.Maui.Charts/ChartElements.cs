// Stand-in for the axes, legend and series of Syncfusion.Maui.Charts (package not served here): what an
// SfCartesianChart declares and reads when it draws (axis titles, each series' items, X and Y paths,
// label and colours).
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace Syncfusion.Maui.Charts;

public class ChartAxisTitle : BindableObject
{
    public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(ChartAxisTitle), string.Empty);

    public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
}

public abstract class ChartAxis : BindableObject
{
    public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(ChartAxisTitle), typeof(ChartAxis));

    public ChartAxisTitle Title { get => (ChartAxisTitle)GetValue(TitleProperty); set => SetValue(TitleProperty, value); }
}

/// <summary>X axis of one slot per distinct X value, in the order met.</summary>
public class CategoryAxis : ChartAxis
{
}

/// <summary>Y axis from 0 to the highest stacked total.</summary>
public class NumericalAxis : ChartAxis
{
}

/// <summary>Shows each series' label in its colour under the chart.</summary>
public class ChartLegend : BindableObject
{
    public static readonly BindableProperty IsVisibleProperty = BindableProperty.Create(nameof(IsVisible), typeof(bool), typeof(ChartLegend), true);

    public bool IsVisible { get => (bool)GetValue(IsVisibleProperty); set => SetValue(IsVisibleProperty, value); }
}

public abstract class ChartSeries : BindableObject
{
    public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(object), typeof(ChartSeries), propertyChanged: OnItemsSourceChanged);
    public static readonly BindableProperty XBindingPathProperty = BindableProperty.Create(nameof(XBindingPath), typeof(string), typeof(ChartSeries));
    public static readonly BindableProperty YBindingPathProperty = BindableProperty.Create(nameof(YBindingPath), typeof(string), typeof(ChartSeries));
    public static readonly BindableProperty LabelProperty = BindableProperty.Create(nameof(Label), typeof(string), typeof(ChartSeries), string.Empty);
    public static readonly BindableProperty FillProperty = BindableProperty.Create(nameof(Fill), typeof(Brush), typeof(ChartSeries));
    public static readonly BindableProperty StrokeProperty = BindableProperty.Create(nameof(Stroke), typeof(Brush), typeof(ChartSeries));

    /// <summary>The items drawn (any IEnumerable; INotifyCollectionChanged is followed).</summary>
    public object ItemsSource { get => GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
    /// <summary>Member of the items giving the category.</summary>
    public string XBindingPath { get => (string)GetValue(XBindingPathProperty); set => SetValue(XBindingPathProperty, value); }
    /// <summary>Member of the items giving the value.</summary>
    public string YBindingPath { get => (string)GetValue(YBindingPathProperty); set => SetValue(YBindingPathProperty, value); }
    /// <summary>Name of the series in the legend.</summary>
    public string Label { get => (string)GetValue(LabelProperty); set => SetValue(LabelProperty, value); }
    public Brush Fill { get => (Brush)GetValue(FillProperty); set => SetValue(FillProperty, value); }
    public Brush Stroke { get => (Brush)GetValue(StrokeProperty); set => SetValue(StrokeProperty, value); }

    /// <summary>Raised when the items or their collection change, so the chart draws again.</summary>
    internal event EventHandler Changed;

    private static void OnItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
    {
        var series = (ChartSeries)bindable;
        if (oldValue is INotifyCollectionChanged oldItems) oldItems.CollectionChanged -= series.OnItemsChanged;
        if (newValue is INotifyCollectionChanged newItems) newItems.CollectionChanged += series.OnItemsChanged;
    }

    private void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e) => Changed?.Invoke(this, EventArgs.Empty);
}

public abstract class CartesianSeries : ChartSeries
{
}

/// <summary>Columns stacked on those of the series before it, one per category.</summary>
public class StackingColumnSeries : CartesianSeries
{
}

public class ChartSeriesCollection : ObservableCollection<ChartSeries>
{
}
