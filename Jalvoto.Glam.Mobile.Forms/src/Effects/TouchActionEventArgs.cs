/*
 * Event data for one touch action: an id, the action type, the location and whether the touch is
 * in contact. Each is set once in the constructor and has a private setter.
 */
using Xamarin.Forms;

namespace Jalvoto.Glam.Mobile.Forms.Effects
{
    public class TouchActionEventArgs : System.EventArgs
    {
        public TouchActionEventArgs(long id, TouchActionType type, Point location, bool isInContact)
        {
            this.Id = id;
            this.Type = type;
            this.Location = location;
            this.IsInContact = isInContact;
        }

        public long Id { private set; get; }

        public bool IsInContact { private set; get; }

        public Point Location { private set; get; }

        public TouchActionType Type { private set; get; }
    }
}
