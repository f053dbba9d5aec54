/*
 * Stack layout that tracks pointer hovering through a TouchEffect attached in its constructor.
 * Entered and Exited touch actions switch the bindable IsMouseHovering flag, so bindings or
 * triggers can react to it. A separate HoveringBackgroundColor property holds a color that
 * bindings can set and read.
 */
using Jalvoto.Glam.Mobile.Forms.Effects;
using Microsoft.Maui.Graphics;

namespace Jalvoto.Glam.Mobile.Forms.Controls;

public class CustomMouseHoveringStackLayout : StackLayout
{
    public CustomMouseHoveringStackLayout()
    {
        var touchEffect = new TouchEffect();
        touchEffect.TouchAction += OnTouchEffectAction;
        Effects.Add(touchEffect);
    }
    
    private void OnTouchEffectAction(object? sender, TouchActionEventArgs args)
    {
        // Only Entered and Exited change the flag; every other touch action type leaves it as it
        // was.
        switch (args.Type)
        {
        case TouchActionType.Entered:
            IsMouseHovering = true;
            break;
        case TouchActionType.Exited:
            IsMouseHovering = false;
            break;
        }
    } 
    
    /// <summary>
    /// Defaults to transparent and binds TwoWay unless a binding sets another mode.
    /// </summary>
    public static readonly BindableProperty HoveringBackgroundColorProperty =
        BindableProperty.Create(nameof(HoveringBackgroundColor),
            typeof(Color),
            typeof(CustomMouseHoveringStackLayout),
            Colors.Transparent,
            BindingMode.TwoWay);

    public static readonly BindableProperty IsMouseHoveringProperty =
        BindableProperty.Create(nameof(IsMouseHovering), typeof(bool), typeof(CustomMouseHoveringStackLayout),
            false);

    public bool IsMouseHovering
    {
        get => (bool)GetValue(IsMouseHoveringProperty);
        set => SetValue(IsMouseHoveringProperty, value);
    }

    public Color HoveringBackgroundColor
    {
        get => (Color)GetValue(HoveringBackgroundColorProperty);
        set => SetValue(HoveringBackgroundColorProperty, value);
    }

}
