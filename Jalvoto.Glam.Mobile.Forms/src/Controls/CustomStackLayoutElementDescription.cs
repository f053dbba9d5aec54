/*
 * Horizontal row, vertically centred with 20 spacing, inheriting the ChangerCurseurAuSurvol flag
 * from its base layout.
 */
using Xamarin.Forms;

namespace Jalvoto.Glam.Mobile.Forms.Controls
{
    public class CustomStackLayoutElementDescription : CustomStackLayoutPointerCursorEffect
    {
        public CustomStackLayoutElementDescription()
        {
            VerticalOptions = LayoutOptions.Center;
            Orientation = StackOrientation.Horizontal;
            Spacing = 20;
        }
    }
}
