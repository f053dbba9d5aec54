/*
 * Frame that holds four independent corner radii as bindable integers, one per corner, each
 * defaulting to 0 and bound one-way. No property has a change callback and the class never reads
 * them, so setting a value changes nothing here. The Frame's own CornerRadius is left untouched.
 * The filter and tab frame subclasses inherit all four properties.
 */
using Microsoft.Maui.Controls;

namespace Jalvoto.Glam.Mobile.Forms.Controls;

public class CustomFrameCorners : Frame
{
    /// <summary>
    /// Each property pairs a static BindableProperty with a wrapper that only calls GetValue and
    /// SetValue, so bindings and direct assignment share one store.
    /// </summary>
    public static readonly BindableProperty RadiusTopLeftProperty = BindableProperty.Create(
        propertyName: "RadiusTopLeft",
        returnType: typeof(int),
        declaringType: typeof(CustomFrameCorners),
        defaultValue: 0,
        defaultBindingMode: BindingMode.OneWay);
    public int RadiusTopLeft
    {
        get => (int)GetValue(RadiusTopLeftProperty);
        set => SetValue(RadiusTopLeftProperty, value);
    }

    public static readonly BindableProperty RadiusTopRightProperty = BindableProperty.Create(
        propertyName: "RadiusTopRight",
        returnType: typeof(int),
        declaringType: typeof(CustomFrameCorners),
        defaultValue: 0,
        defaultBindingMode: BindingMode.OneWay);
    public int RadiusTopRight
    {
        get => (int)GetValue(RadiusTopRightProperty);
        set => SetValue(RadiusTopRightProperty, value);
    }

    public static readonly BindableProperty RadiusBotRightProperty = BindableProperty.Create(
        propertyName: "RadiusBotRight",
        returnType: typeof(int),
        declaringType: typeof(CustomFrameCorners),
        defaultValue: 0,
        defaultBindingMode: BindingMode.OneWay);
    public int RadiusBotRight
    {
        get => (int)GetValue(RadiusBotRightProperty);
        set => SetValue(RadiusBotRightProperty, value);
    }

    public static readonly BindableProperty RadiusBotLeftProperty = BindableProperty.Create(
        propertyName: "RadiusBotLeft",
        returnType: typeof(int),
        declaringType: typeof(CustomFrameCorners),
        defaultValue: 0,
        defaultBindingMode: BindingMode.OneWay);
    public int RadiusBotLeft
    {
        get => (int)GetValue(RadiusBotLeftProperty);
        set => SetValue(RadiusBotLeftProperty, value);
    }
}
