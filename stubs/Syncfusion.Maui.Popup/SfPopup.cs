// Stand-in for Syncfusion.Maui.Popup.SfPopup (package not served here). While IsOpen it shows, over the
// page where it is placed (in front of its neighbours, centred), a frame with a header (HeaderTitle and a
// close button) and the content made from ContentTemplate; the close button sets IsOpen back to false.
// The content is bound to the popup's BindingContext, as the page's own views are. Views placed inside the
// popup in XAML (its Children, as the real control, a layout, takes them) are shown where the popup stands,
// one over the other, whatever IsOpen says: the pages wrap their content and their popups in one that way.
using Microsoft.Maui.Controls.Shapes;
using Syncfusion.Maui.Core;

namespace Syncfusion.Maui.Popup;

/// <summary>Which size of the popup follows its content.</summary>
public enum PopupAutoSizeMode { None, Width, Height, Both }

[ContentProperty(nameof(Children))]
public class SfPopup : ContentView
{
    public static readonly BindableProperty IsOpenProperty = BindableProperty.Create(nameof(IsOpen), typeof(bool), typeof(SfPopup), false, BindingMode.TwoWay, propertyChanged: (b, o, n) => ((SfPopup)b).OnIsOpenChanged());
    public static readonly BindableProperty HeaderTitleProperty = BindableProperty.Create(nameof(HeaderTitle), typeof(string), typeof(SfPopup), string.Empty);
    public static readonly BindableProperty HeaderHeightProperty = BindableProperty.Create(nameof(HeaderHeight), typeof(double), typeof(SfPopup), 72d, propertyChanged: (b, o, n) => ((SfPopup)b).ApplyStyle());
    public static readonly BindableProperty ShowHeaderProperty = BindableProperty.Create(nameof(ShowHeader), typeof(bool), typeof(SfPopup), true, propertyChanged: (b, o, n) => ((SfPopup)b).ApplyStyle());
    public static readonly BindableProperty ShowFooterProperty = BindableProperty.Create(nameof(ShowFooter), typeof(bool), typeof(SfPopup), false, propertyChanged: (b, o, n) => ((SfPopup)b).ApplyStyle());
    public static readonly BindableProperty AutoSizeModeProperty = BindableProperty.Create(nameof(AutoSizeMode), typeof(PopupAutoSizeMode), typeof(SfPopup), PopupAutoSizeMode.None);
    public static readonly BindableProperty ContentTemplateProperty = BindableProperty.Create(nameof(ContentTemplate), typeof(DataTemplate), typeof(SfPopup), propertyChanged: (b, o, n) => ((SfPopup)b).CreateContent());
    public static readonly BindableProperty PopupStyleProperty = BindableProperty.Create(nameof(PopupStyle), typeof(PopupStyle), typeof(SfPopup), propertyChanged: OnPopupStyleChanged);

    private readonly Border frame = new();
    private readonly Grid header = new() { Padding = new Thickness(16, 0) };
    private readonly Label title = new() { VerticalTextAlignment = TextAlignment.Center, FontAttributes = FontAttributes.Bold };
    private readonly ContentView body = new();
    private readonly Grid footer = new() { Padding = new Thickness(16, 8), IsVisible = false };
    private Grid children;

    public SfPopup()
    {
        SfControl.CheckLicense();
        IsVisible = false;
        ZIndex = 1000;
        HorizontalOptions = LayoutOptions.Center;
        VerticalOptions = LayoutOptions.Center;
        title.SetBinding(Label.TextProperty, new Binding(nameof(HeaderTitle), source: this));
        var close = new Button { Text = "✕", BackgroundColor = Colors.Transparent, TextColor = Colors.Gray, HorizontalOptions = LayoutOptions.End, VerticalOptions = LayoutOptions.Center, Command = new Command(() => IsOpen = false) };
        header.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Star));
        header.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Auto));
        header.Add(title, 0, 0);
        header.Add(close, 1, 0);
        footer.Add(new Button { Text = "OK", HorizontalOptions = LayoutOptions.End, Command = new Command(() => IsOpen = false) });
        frame.Content = new VerticalStackLayout { Children = { header, body, footer } };
        Content = frame;
        ApplyStyle();
    }

    /// <summary>The views placed inside the popup in XAML.</summary>
    public IList<IView> Children
    {
        get
        {
            if (children == null)
            {
                Content = children = new Grid();
                ZIndex = 0;
                HorizontalOptions = VerticalOptions = LayoutOptions.Fill;
                IsVisible = true;
            }
            return children.Children;
        }
    }

    /// <summary>Whether the popup is shown.</summary>
    public bool IsOpen { get => (bool)GetValue(IsOpenProperty); set => SetValue(IsOpenProperty, value); }
    public string HeaderTitle { get => (string)GetValue(HeaderTitleProperty); set => SetValue(HeaderTitleProperty, value); }
    public double HeaderHeight { get => (double)GetValue(HeaderHeightProperty); set => SetValue(HeaderHeightProperty, value); }
    public bool ShowHeader { get => (bool)GetValue(ShowHeaderProperty); set => SetValue(ShowHeaderProperty, value); }
    /// <summary>Whether an OK button that closes the popup is shown under the content.</summary>
    public bool ShowFooter { get => (bool)GetValue(ShowFooterProperty); set => SetValue(ShowFooterProperty, value); }
    public PopupAutoSizeMode AutoSizeMode { get => (PopupAutoSizeMode)GetValue(AutoSizeModeProperty); set => SetValue(AutoSizeModeProperty, value); }
    public DataTemplate ContentTemplate { get => (DataTemplate)GetValue(ContentTemplateProperty); set => SetValue(ContentTemplateProperty, value); }
    public PopupStyle PopupStyle { get => (PopupStyle)GetValue(PopupStyleProperty); set => SetValue(PopupStyleProperty, value); }

    private void OnIsOpenChanged()
    {
        if (IsOpen && body.Content == null)
            CreateContent();
        IsVisible = IsOpen || children != null;
    }

    private void CreateContent() =>
        body.Content = ContentTemplate?.CreateContent() switch
        {
            View view => view,
            ViewCell cell => cell.View,
            _ => null,
        };

    private static void OnPopupStyleChanged(BindableObject bindable, object oldValue, object newValue)
    {
        var popup = (SfPopup)bindable;
        if (oldValue is PopupStyle oldStyle)
            oldStyle.PropertyChanged -= popup.OnStylePropertyChanged;
        if (newValue is PopupStyle newStyle)
            newStyle.PropertyChanged += popup.OnStylePropertyChanged;
        popup.ApplyStyle();
    }

    private void OnStylePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) => ApplyStyle();

    private void ApplyStyle()
    {
        var style = PopupStyle ?? new PopupStyle();
        frame.StrokeShape = new RoundRectangle { CornerRadius = style.CornerRadius };
        frame.Stroke = style.Stroke;
        frame.StrokeThickness = style.StrokeThickness;
        frame.Background = style.PopupBackground;
        header.IsVisible = ShowHeader;
        header.HeightRequest = HeaderHeight;
        header.Background = style.HeaderBackground;
        title.FontFamily = style.HeaderFontFamily;
        title.FontSize = style.HeaderFontSize;
        title.TextColor = style.HeaderTextColor;
        footer.IsVisible = ShowFooter;
    }
}
