/*
 * Enumerates six touch-action stages, from Entered through Cancelled.
 */
using Microsoft.Maui.Controls;

namespace Jalvoto.Glam.Mobile.Forms.Effects
{
    public enum TouchActionType
    {
        Entered,
        Pressed,
        Moved,
        Released,
        Exited,
        Cancelled
    }
}
