/*
 * Makes a label change its text colour as a pointer enters or leaves it. The constructor attaches
 * a touch effect, and that effect's events feed a handler that turns the text red on entry and
 * white on exit.
 */
using Jalvoto.Glam.Mobile.Forms.Effects;

namespace Jalvoto.Glam.Mobile.Forms.Controls;

public class CustomMouseHoveringLabel : Label
{
    public CustomMouseHoveringLabel()
    {
        TouchEffect touchEffect = new();
        touchEffect.TouchAction += OnTouchEffectAction;
        Effects.Add(touchEffect);
    }

    void OnTouchEffectAction(object sender, TouchActionEventArgs args)
    {
        // Only Entered and Exited change the colour; any other touch action leaves the current
        // colour as it is.
        switch (args.Type)
        {
            case TouchActionType.Entered:
                TextColor = Colors.Red;
                break;

            case TouchActionType.Exited:
                TextColor = Colors.White;
                break;
            default:
                break;
        }
    }
    public static readonly BindableProperty HoveringTextColorProperty = BindableProperty.Create(
        propertyName: "HoveringTextColor",
        returnType: typeof(Color),
        declaringType: typeof(CustomMouseHoveringStackLayout),
        defaultValue: Colors.Transparent);

    public Color HoveringTextColor
    {
        get => (Color)GetValue(HoveringTextColorProperty);
        set => SetValue(HoveringTextColorProperty, value);
    }
}
