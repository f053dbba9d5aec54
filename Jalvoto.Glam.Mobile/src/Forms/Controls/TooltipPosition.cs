/*
 * Enumerates the four side positions that a tooltip value can hold.
 */
using Microsoft.Maui.Controls;
using Jalvoto.Glam.Mobile.Forms.Effects;

namespace Jalvoto.Glam.Mobile.Forms.Controls;

public enum TooltipPosition
{
    Bottom,
    Right,
    Left,
    Top
}
