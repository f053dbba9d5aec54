// Stand-in for Syncfusion.Maui.Buttons.ToggleButton, SfCheckBox, SfRadioButton and SfRadioGroup
// (package Syncfusion.Maui.Buttons, not served here). A toggle button keeps IsChecked (two-way by
// default) in step with the MAUI CheckBox or RadioButton it shows beside its Text; checking a radio
// button unchecks the other radio buttons of the same group (SfRadioGroup or other layout).
using Syncfusion.Maui.Core;

namespace Syncfusion.Maui.Buttons;

public abstract class ToggleButton : ContentView
{
    public static readonly BindableProperty IsCheckedProperty = BindableProperty.Create(nameof(IsChecked), typeof(bool?), typeof(ToggleButton), false, BindingMode.TwoWay, propertyChanged: (b, o, n) => ((ToggleButton)b).OnIsCheckedChanged());
    public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(ToggleButton), string.Empty);
    public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(ToggleButton));
    public static readonly BindableProperty HorizontalTextAlignmentProperty = BindableProperty.Create(nameof(HorizontalTextAlignment), typeof(TextAlignment), typeof(ToggleButton), TextAlignment.Start);

    protected ToggleButton() => SfControl.CheckLicense();

    public bool? IsChecked { get => (bool?)GetValue(IsCheckedProperty); set => SetValue(IsCheckedProperty, value); }
    public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
    public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
    public TextAlignment HorizontalTextAlignment { get => (TextAlignment)GetValue(HorizontalTextAlignmentProperty); set => SetValue(HorizontalTextAlignmentProperty, value); }

    private protected abstract void OnIsCheckedChanged();

    private protected Label CreateTextLabel()
    {
        var label = new Label { VerticalTextAlignment = TextAlignment.Center };
        label.SetBinding(Label.TextProperty, new Binding(nameof(Text), source: this));
        label.SetBinding(Label.TextColorProperty, new Binding(nameof(TextColor), source: this));
        label.SetBinding(Label.HorizontalTextAlignmentProperty, new Binding(nameof(HorizontalTextAlignment), source: this));
        return label;
    }
}

public class SfCheckBox : ToggleButton
{
    private readonly CheckBox box = new() { VerticalOptions = LayoutOptions.Center };

    public SfCheckBox()
    {
        box.CheckedChanged += (s, e) => IsChecked = e.Value;
        var label = CreateTextLabel();
        label.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => { if (IsEnabled) IsChecked = IsChecked != true; }) });
        Content = new HorizontalStackLayout { Spacing = 4, Children = { box, label } };
    }

    /// <summary>
    /// A null IsChecked is drawn here as an unchecked box, and this stub has no three-state option;
    /// the real SfCheckBox can show a null IsChecked as the indeterminate state when IsThreeState
    /// is set.
    /// </summary>
    private protected override void OnIsCheckedChanged() => box.IsChecked = IsChecked == true;
}

public class SfRadioButton : ToggleButton
{
    private readonly RadioButton button = new() { VerticalOptions = LayoutOptions.Center };

    public SfRadioButton()
    {
        button.SetBinding(RadioButton.ContentProperty, new Binding(nameof(Text), source: this));
        button.SetBinding(RadioButton.TextColorProperty, new Binding(nameof(TextColor), source: this));
        button.CheckedChanged += (s, e) => { if (e.Value) IsChecked = true; };
        Content = button;
    }

    private protected override void OnIsCheckedChanged()
    {
        button.IsChecked = IsChecked == true;
        if (IsChecked != true || Parent is not Layout group)
            return;
        foreach (var other in group.Children.OfType<SfRadioButton>())
            if (other != this && other.IsChecked == true)
                other.IsChecked = false;
    }
}

/// <summary>Lays its radio buttons out as a StackLayout; checking one unchecks the others.</summary>
public class SfRadioGroup : StackLayout
{
    public SfRadioGroup() => SfControl.CheckLicense();
}
