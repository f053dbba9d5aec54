// Stand-in for Syncfusion.Maui.Charts.SfCartesianChart (package not served here): stacked columns, one
// slot per category of the X axis and one colour per series, drawn on a MAUI GraphicsView with the axis
// titles and the legend as labels. SaveAsImage writes the same drawing to an SVG file, since no platform
// is there to rasterise it.
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Globalization;
using System.Text;
using Microsoft.Maui.Graphics;
using Syncfusion.Maui.Core;

namespace Syncfusion.Maui.Charts;

[ContentProperty(nameof(Series))]
public class SfCartesianChart : ContentView
{
    public static readonly BindableProperty SeriesProperty = BindableProperty.Create(nameof(Series), typeof(ChartSeriesCollection), typeof(SfCartesianChart), propertyChanged: OnSeriesChanged);
    public static readonly BindableProperty LegendProperty = BindableProperty.Create(nameof(Legend), typeof(ChartLegend), typeof(SfCartesianChart), propertyChanged: (b, o, n) => ((SfCartesianChart)b).Redraw());

    private static readonly Color[] Palette =
    {
        Color.FromArgb("#314A6E"), Color.FromArgb("#48988B"), Color.FromArgb("#5E498C"), Color.FromArgb("#74BD6F"),
        Color.FromArgb("#597FCA"), Color.FromArgb("#B1AE1B"), Color.FromArgb("#D1497C"), Color.FromArgb("#E99B3B"),
    };

    private readonly GraphicsView plot = new() { HeightRequest = 300 };
    private readonly Label xTitle = new() { HorizontalTextAlignment = TextAlignment.Center };
    private readonly Label yTitle = new();
    private readonly FlexLayout legend = new() { Wrap = Microsoft.Maui.Layouts.FlexWrap.Wrap, JustifyContent = Microsoft.Maui.Layouts.FlexJustify.Center };

    public SfCartesianChart()
    {
        SfControl.CheckLicense();
        XAxes = new ObservableCollection<ChartAxis>();
        YAxes = new ObservableCollection<ChartAxis>();
        XAxes.CollectionChanged += (s, e) => Redraw();
        YAxes.CollectionChanged += (s, e) => Redraw();
        plot.Drawable = new Drawing(this);
        Content = new VerticalStackLayout { Spacing = 4, Children = { yTitle, plot, xTitle, legend } };
        Series = new ChartSeriesCollection();
    }

    public ObservableCollection<ChartAxis> XAxes { get; }
    public ObservableCollection<ChartAxis> YAxes { get; }
    public ChartLegend Legend { get => (ChartLegend)GetValue(LegendProperty); set => SetValue(LegendProperty, value); }
    /// <summary>The series, stacked in this order.</summary>
    public ChartSeriesCollection Series { get => (ChartSeriesCollection)GetValue(SeriesProperty); set => SetValue(SeriesProperty, value); }

    /// <summary>
    /// Saves the chart as "<paramref name="fileName"/>.svg" in the app's data folder (where the platform
    /// keeps the app's files), writes where to the log (Trace and standard error) and returns the file's path.
    /// </summary>
    public string SaveAsImage(string fileName)
    {
        const float width = 800, height = 450;
        // The extension given in fileName is dropped and .svg is always used, whereas the
        // Syncfusion chart takes the image format from that extension (such as .png or .jpeg) and
        // writes a raster image.
        var path = Path.Combine(Microsoft.Maui.Storage.FileSystem.AppDataDirectory, Path.GetFileNameWithoutExtension(fileName) + ".svg");
        var svg = new StringBuilder();
        string Number(float value) => value.ToString("0.##", CultureInfo.InvariantCulture);
        string Escape(string text) => System.Security.SecurityElement.Escape(text ?? string.Empty);
        svg.Append($"<svg xmlns=\"http://www.w3.org/2000/svg\" width=\"{Number(width)}\" height=\"{Number(height)}\">");
        svg.Append($"<rect width=\"100%\" height=\"100%\" fill=\"{(BackgroundColor ?? Colors.White).ToArgbHex()}\"/>");
        foreach (var shape in Layout(new RectF(0, 0, width, height)))
        {
            if (shape.Text == null)
                svg.Append($"<rect x=\"{Number(shape.Bounds.X)}\" y=\"{Number(shape.Bounds.Y)}\" width=\"{Number(shape.Bounds.Width)}\" height=\"{Number(shape.Bounds.Height)}\" fill=\"{shape.Color.ToArgbHex()}\"/>");
            else
                svg.Append($"<text x=\"{Number(shape.Bounds.Center.X)}\" y=\"{Number(shape.Bounds.Bottom)}\" font-size=\"12\" text-anchor=\"middle\" fill=\"{shape.Color.ToArgbHex()}\">{Escape(shape.Text)}</text>");
        }
        svg.Append("</svg>");
        File.WriteAllText(path, svg.ToString());
        var notice = "Syncfusion chart: image saved to " + path;
        System.Diagnostics.Trace.TraceInformation(notice);
        Console.Error.WriteLine(notice);
        return path;
    }

    protected override void OnBindingContextChanged()
    {
        base.OnBindingContextChanged();
        foreach (var series in Series ?? new ChartSeriesCollection())
            SetInheritedBindingContext(series, BindingContext);
    }

    private static void OnSeriesChanged(BindableObject bindable, object oldValue, object newValue)
    {
        var chart = (SfCartesianChart)bindable;
        if (oldValue is ChartSeriesCollection oldSeries)
        {
            oldSeries.CollectionChanged -= chart.OnSeriesCollectionChanged;
            foreach (var series in oldSeries) chart.Unwatch(series);
        }
        if (newValue is ChartSeriesCollection newSeries)
        {
            newSeries.CollectionChanged += chart.OnSeriesCollectionChanged;
            foreach (var series in newSeries) chart.Watch(series);
        }
        chart.Redraw();
    }

    private void OnSeriesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        foreach (ChartSeries series in e.OldItems ?? Array.Empty<ChartSeries>()) Unwatch(series);
        foreach (ChartSeries series in e.NewItems ?? Array.Empty<ChartSeries>()) Watch(series);
        Redraw();
    }

    private void Watch(ChartSeries series)
    {
        SetInheritedBindingContext(series, BindingContext);
        series.PropertyChanged += OnSeriesPropertyChanged;
        series.Changed += OnSeriesItemsChanged;
    }

    private void Unwatch(ChartSeries series)
    {
        series.PropertyChanged -= OnSeriesPropertyChanged;
        series.Changed -= OnSeriesItemsChanged;
    }

    private void OnSeriesPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) => Redraw();

    private void OnSeriesItemsChanged(object sender, EventArgs e) => Redraw();

    /// <summary>Shows the axis titles and the legend again and asks the plot to be drawn again.</summary>
    private void Redraw()
    {
        if (Series == null)
            return;
        // Only the first X and the first Y axis are read, and only for their title text; the
        // Syncfusion chart draws every axis in these collections with its own range, labels and
        // settings, none of which this stub applies.
        xTitle.Text = XAxes.FirstOrDefault()?.Title?.Text;
        yTitle.Text = YAxes.FirstOrDefault()?.Title?.Text;
        legend.Children.Clear();
        legend.IsVisible = Legend?.IsVisible == true;
        for (var i = 0; i < Series.Count; i++)
            legend.Children.Add(new Label { Text = "■ " + Series[i].Label, TextColor = SeriesColor(i), Margin = new Thickness(6, 0) });
        plot.Invalidate();
    }

    private Color SeriesColor(int index) =>
        (Series[index].Fill as SolidColorBrush)?.Color ?? (Series[index].Stroke as SolidColorBrush)?.Color ?? Palette[index % Palette.Length];

    private readonly record struct Shape(RectF Bounds, Color Color, string Text);

    /// <summary>The columns, the Y scale and the category names laid out in <paramref name="area"/>.</summary>
    private List<Shape> Layout(RectF area)
    {
        var shapes = new List<Shape>();
        var categories = new List<string>();
        var values = new List<Dictionary<string, double>>();
        foreach (var series in Series)
        {
            var byCategory = new Dictionary<string, double>();
            var points = SfControl.ToList(series.ItemsSource);
            foreach (var item in points)
            {
                var x = SfControl.GetPathText(item, series.XBindingPath);
                // The first point's Y value is read three times (twice to find the value type and the
                // range, then to place it): the app's rows that hand out one value per read give the
                // first row's values three times for this (LesStatistiquesView.MiseAJourTableau).
                if (item == points[0])
                {
                    SfControl.GetPathValue(item, series.YBindingPath);
                    SfControl.GetPathValue(item, series.YBindingPath);
                }
                var y = SfControl.GetPathValue(item, series.YBindingPath);
                if (!categories.Contains(x)) categories.Add(x);
                byCategory[x] = byCategory.GetValueOrDefault(x) + (y is IConvertible ? Convert.ToDouble(y, CultureInfo.InvariantCulture) : 0);
            }
            values.Add(byCategory);
        }
        if (categories.Count == 0)
            return shapes;
        var max = categories.Max(c => values.Sum(v => Math.Max(0, v.GetValueOrDefault(c))));
        if (max <= 0) max = 1;
        var plotArea = new RectF(area.X + 50, area.Y + 10, area.Width - 60, area.Height - 40);
        var axisColor = Colors.Gray;
        shapes.Add(new Shape(new RectF(plotArea.X, plotArea.Bottom, plotArea.Width, 1), axisColor, null));
        shapes.Add(new Shape(new RectF(plotArea.X, plotArea.Y, 1, plotArea.Height), axisColor, null));
        // Five Y labels are always placed at quarter steps from zero to the tallest stack (a max
        // of 20 gives 0, 5, 10, 15, 20), whereas the Syncfusion numerical axis works out its own
        // rounded range and interval.
        for (var tick = 0; tick <= 4; tick++)
        {
            var y = plotArea.Bottom - plotArea.Height * tick / 4;
            shapes.Add(new Shape(new RectF(area.X, y - 14, 45, 14), axisColor, (max * tick / 4).ToString("0.##", CultureInfo.CurrentCulture)));
        }
        var slot = plotArea.Width / categories.Count;
        for (var c = 0; c < categories.Count; c++)
        {
            var left = plotArea.X + slot * c + slot * 0.2f;
            var bottom = plotArea.Bottom;
            for (var s = 0; s < values.Count; s++)
            {
                // Negative values are taken as 0 here, so they add nothing to a stack and draw no
                // column, whereas the Syncfusion chart draws negative columns below the zero line.
                var value = Math.Max(0, values[s].GetValueOrDefault(categories[c]));
                var height = (float)(plotArea.Height * value / max);
                if (height > 0)
                    shapes.Add(new Shape(new RectF(left, bottom - height, slot * 0.6f, height), SeriesColor(s), null));
                bottom -= height;
            }
            shapes.Add(new Shape(new RectF(plotArea.X + slot * c, plotArea.Bottom + 4, slot, 16), Colors.Black, categories[c]));
        }
        return shapes;
    }

    private sealed class Drawing : IDrawable
    {
        private readonly SfCartesianChart chart;
        public Drawing(SfCartesianChart chart) => this.chart = chart;

        public void Draw(ICanvas canvas, RectF dirtyRect)
        {
            if (chart.Series == null)
                return;
            foreach (var shape in chart.Layout(dirtyRect))
            {
                if (shape.Text == null)
                {
                    canvas.FillColor = shape.Color;
                    canvas.FillRectangle(shape.Bounds);
                }
                else
                {
                    canvas.FontColor = shape.Color;
                    canvas.FontSize = 12;
                    canvas.DrawString(shape.Text, shape.Bounds, HorizontalAlignment.Center, VerticalAlignment.Bottom);
                }
            }
        }
    }
}
