/*
 * A Grid base that sets a 24-unit gap between columns for the equal-column grids derived from it.
 */
using Xamarin.Forms;

namespace Jalvoto.Glam.Mobile.Forms.Controls
{
    public class CustomGridBaseColumns : Grid
    {
        public CustomGridBaseColumns()
        {
            this.ColumnSpacing = 24;
        }
    }
}
