/*
 * Routing effect that carries a Capture flag and exposes TouchAction. OnTouchAction raises that
 * event with the element as sender and does nothing when no handler is attached.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace Jalvoto.Glam.Mobile.Forms.Effects;

public class TouchEffect : RoutingEffect
{
    public TouchEffect()
    {
    }

    public event TouchActionEventHandler TouchAction;

    public bool Capture { get; set; }

    public void OnTouchAction(Element element, TouchActionEventArgs args) => TouchAction?.Invoke(element, args);
}
