using Jalvoto.Glam.Mobile.Forms.Effects;
using Jalvoto.Glam.Mobile.Helpers;
#if WINDOWS
using Jalvoto.Glam.Mobile.Platforms.Windows;
#endif

namespace Jalvoto.Glam.Mobile.Forms.Controls
{
    /// <summary>
    /// Horizontal row for description elements, 20 units apart, centred vertically.
    /// </summary>
    public class CustomStackLayoutElementDescription :CustomStackLayoutPointerCursorEffect
    {
        public CustomStackLayoutElementDescription()
        {
            VerticalOptions = LayoutOptions.Center;
            Orientation = StackOrientation.Horizontal;
            Spacing = 20;
        }
    }
}
