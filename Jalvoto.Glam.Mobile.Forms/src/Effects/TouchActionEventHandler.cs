/*
 * Declares the handler signature for touch events, passing the sender and a TouchActionEventArgs
 * instance.
 */
namespace Jalvoto.Glam.Mobile.Forms.Effects
{
    public delegate void TouchActionEventHandler(object sender, TouchActionEventArgs args);
}
