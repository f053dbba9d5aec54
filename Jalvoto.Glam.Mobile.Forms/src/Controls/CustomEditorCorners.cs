/*
 * An Editor subclass that adds no members, so only its own type sets it apart.
 */
using Xamarin.Forms;

namespace Jalvoto.Glam.Mobile.Forms.Controls
{
    public class CustomEditorCorners : Editor
    {
        public CustomEditorCorners() { }
    }
}
