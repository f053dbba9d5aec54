/*
 * A CustomFrameCorners subclass that adds no members; it inherits the four per-corner radius
 * properties.
 */
namespace Jalvoto.Glam.Mobile.Forms.Controls
{
    public class CustomFrameBlocFiltrePrincipal : CustomFrameCorners
    {
        public CustomFrameBlocFiltrePrincipal() { }
    }
}
