/*
 * Immutable data for one touch event: an id, the action type, the touch location and whether
 * contact is held. The constructor fixes all four, since the setters are private.
 */
using System;
using Microsoft.Maui.Graphics;

namespace Jalvoto.Glam.Mobile.Forms.Effects;

public class TouchActionEventArgs : EventArgs
{
    public TouchActionEventArgs(long id, TouchActionType type, Point location, bool isInContact)
    {
        Id = id;
        Type = type;
        Location = location;
        IsInContact = isInContact;
    }

    public long Id { get; private set; }

    public bool IsInContact { get; private set; }

    public Point Location { get; private set; }

    public TouchActionType Type { get; private set; }
}
