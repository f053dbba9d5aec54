/*
 * A RoutingEffect resolved through the effect id passed to the base constructor. OnTouchAction
 * raises TouchAction with the element as sender, and does nothing when there are no subscribers.
 * Capture is a plain stored flag that this class does not read.
 */
using Xamarin.Forms;
using Jalvoto.Glam.Mobile.Forms.Effects;

namespace Jalvoto.Glam.Mobile.Forms.Effects
{
    public class TouchEffect : RoutingEffect
    {
        public TouchEffect() : base("XamarinDocs.TouchEffect")
        {
        }

        public event TouchActionEventHandler TouchAction;

        public bool Capture { set; get; }

        public void OnTouchAction(Element element, TouchActionEventArgs args)
        {
            TouchAction?.Invoke(element, args);
        }
    }
}
