using Microsoft.Maui.Controls;

namespace Jalvoto.Glam.Mobile.Forms.Effects
{
    // Delegate type for touch handling event handlers
    public delegate void TouchActionEventHandler(object sender, TouchActionEventArgs args);
}
