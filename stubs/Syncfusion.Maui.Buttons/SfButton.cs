// Stand-in for Syncfusion.Maui.Buttons.SfButton (package not served here), built on a MAUI Border (frame:
// Stroke, StrokeThickness, CornerRadius, Background, Padding). Its content is a MAUI Button showing Text,
// or the view given as content in XAML; a tap on either runs Command and raises Clicked.
using System.Windows.Input;
using Microsoft.Maui.Controls.Shapes;
using Syncfusion.Maui.Core;

namespace Syncfusion.Maui.Buttons;

public class SfButton : Border
{
    public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(SfButton), string.Empty);
    public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(SfButton));
    public static readonly BindableProperty FontSizeProperty = BindableProperty.Create(nameof(FontSize), typeof(double), typeof(SfButton), 14d);
    public static readonly BindableProperty FontFamilyProperty = BindableProperty.Create(nameof(FontFamily), typeof(string), typeof(SfButton));
    public static readonly BindableProperty FontAttributesProperty = BindableProperty.Create(nameof(FontAttributes), typeof(FontAttributes), typeof(SfButton), FontAttributes.None);
    public static readonly BindableProperty HorizontalTextAlignmentProperty = BindableProperty.Create(nameof(HorizontalTextAlignment), typeof(TextAlignment), typeof(SfButton), TextAlignment.Center, propertyChanged: (b, o, n) => ((SfButton)b).AlignText());
    public static readonly BindableProperty CornerRadiusProperty = BindableProperty.Create(nameof(CornerRadius), typeof(CornerRadius), typeof(SfButton), new CornerRadius(0), propertyChanged: (b, o, n) => ((SfButton)b).StrokeShape = new RoundRectangle { CornerRadius = (CornerRadius)n });
    public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(SfButton));
    public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(SfButton));

    private readonly Button button = new() { BackgroundColor = Colors.Transparent, BorderWidth = 0, Padding = 0 };
    private readonly TapGestureRecognizer contentTap;

    public SfButton()
    {
        SfControl.CheckLicense();
        StrokeThickness = 0;
        StrokeShape = new RoundRectangle { CornerRadius = CornerRadius };
        button.SetBinding(Button.TextProperty, new Binding(nameof(Text), source: this));
        button.SetBinding(Button.TextColorProperty, new Binding(nameof(TextColor), source: this));
        button.SetBinding(Button.FontSizeProperty, new Binding(nameof(FontSize), source: this));
        button.SetBinding(Button.FontFamilyProperty, new Binding(nameof(FontFamily), source: this));
        button.SetBinding(Button.FontAttributesProperty, new Binding(nameof(FontAttributes), source: this));
        button.Clicked += (s, e) => OnTapped();
        contentTap = new TapGestureRecognizer { Command = new Command(OnTapped) };
        Content = button;
    }

    public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
    public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
    public double FontSize { get => (double)GetValue(FontSizeProperty); set => SetValue(FontSizeProperty, value); }
    public string FontFamily { get => (string)GetValue(FontFamilyProperty); set => SetValue(FontFamilyProperty, value); }
    public FontAttributes FontAttributes { get => (FontAttributes)GetValue(FontAttributesProperty); set => SetValue(FontAttributesProperty, value); }
    public TextAlignment HorizontalTextAlignment { get => (TextAlignment)GetValue(HorizontalTextAlignmentProperty); set => SetValue(HorizontalTextAlignmentProperty, value); }
    public CornerRadius CornerRadius { get => (CornerRadius)GetValue(CornerRadiusProperty); set => SetValue(CornerRadiusProperty, value); }
    public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
    public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }

    public event EventHandler Clicked;

    protected override void OnPropertyChanged(string propertyName = null)
    {
        base.OnPropertyChanged(propertyName);
        // A view given as content replaces the text button; the whole frame then takes the tap.
        if (propertyName == ContentProperty.PropertyName && contentTap != null)
        {
            GestureRecognizers.Remove(contentTap);
            if (Content != button)
                GestureRecognizers.Add(contentTap);
        }
    }

    private void AlignText() =>
        button.HorizontalOptions = HorizontalTextAlignment switch
        {
            TextAlignment.Start => LayoutOptions.Start,
            TextAlignment.End => LayoutOptions.End,
            _ => LayoutOptions.Fill,
        };

    private void OnTapped()
    {
        if (!IsEnabled)
            return;
        Clicked?.Invoke(this, EventArgs.Empty);
        if (Command?.CanExecute(CommandParameter) == true)
            Command.Execute(CommandParameter);
    }
}
