/*
 * Enumerates four tooltip placement sides; Bottom is listed first, so it is the enum's default
 * value.
 */
using Xamarin.Forms;

namespace Jalvoto.Glam.Mobile.Forms.Controls
{
    public enum TooltipPosition
    {
        Bottom,
        Right,
        Left,
        Top
    }
}
