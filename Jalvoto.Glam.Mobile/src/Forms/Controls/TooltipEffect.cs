/*
 * Attached properties let XAML give any view tooltip text and a position. Setting non-empty text
 * adds a ControlTooltipEffect routing effect to the view, and clearing the text removes one.
 * Position defaults to Bottom and is only stored here; OnTextChanged never reads it.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Layouts;

namespace Jalvoto.Glam.Mobile.Forms.Controls;

public class TooltipEffect
{
    public static readonly BindableProperty TextProperty =
        BindableProperty.CreateAttached("Text", typeof(string), typeof(TooltipEffect), string.Empty, propertyChanged: OnTextChanged);

    public static readonly BindableProperty PositionProperty =
        BindableProperty.CreateAttached("Position", typeof(TooltipPosition), typeof(TooltipEffect), TooltipPosition.Bottom);

    public static string GetText(BindableObject view)
    {
        return (string)view.GetValue(TextProperty);
    }

    public static void SetText(BindableObject view, string value)
    {
        view.SetValue(TextProperty, value);
    }

    public static TooltipPosition GetPosition(BindableObject view)
    {
        return (TooltipPosition)view.GetValue(PositionProperty);
    }

    public static void SetPosition(BindableObject view, TooltipPosition value)
    {
        view.SetValue(PositionProperty, value);
    }

    private static void OnTextChanged(BindableObject bindable, object oldValue, object newValue)
    {
        // Only a View has an Effects collection, so other bindable objects keep the text but get
        // no effect.
        if (bindable is not View view)
            return;

        if (!string.IsNullOrEmpty((string)newValue))
        {
            view.Effects.Add(new ControlTooltipEffect());
        }
        else
        {
            // Null or empty text removes only the first matching effect; if none is present,
            // nothing happens.
            var effect = view.Effects.FirstOrDefault(e => e is ControlTooltipEffect);
            if (effect != null)
                view.Effects.Remove(effect);
        }
    }
}

internal class ControlTooltipEffect : RoutingEffect
{
    public ControlTooltipEffect()
    {
    }
}
