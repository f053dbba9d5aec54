/*
 * Lists six touch action phases; Entered is listed first, so an unassigned TouchActionType reads
 * as Entered.
 */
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
