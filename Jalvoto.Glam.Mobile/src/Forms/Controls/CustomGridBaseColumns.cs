/*
 * Grid base for the fixed-column grids, setting 24 units between columns.
 */
namespace Jalvoto.Glam.Mobile.Forms.Controls;

public class CustomGridBaseColumns : Grid
{
    public CustomGridBaseColumns()
    {
        this.ColumnSpacing = 24;
    }

}
