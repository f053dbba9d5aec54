/*
 * A grid with five equal star columns, built in the constructor, with the 24-unit column gap
 * inherited from CustomGridBaseColumns.
 */
using Jalvoto.Glam.Mobile.Forms.Controls;
using Xamarin.Forms;

namespace Jalvoto.Glam.Mobile.Forms.Controls
{
    public class CustomGrid5Columns : CustomGridBaseColumns
    {
        public CustomGrid5Columns()
        {
            var columsDef = new ColumnDefinitionCollection();
            // Each column has weight 1 star, so each takes a fifth of the width left after four
            // 24-unit gaps: at a width of 496, (496 − 96) / 5 = 80 per column. Adding or removing
            // one of these definitions changes the column count, and so the indexes that children
            // may use.
            columsDef.Add(new ColumnDefinition
            {
                Width = new GridLength(1.0, GridUnitType.Star),
            });
            columsDef.Add(new ColumnDefinition
            {
                Width = new GridLength(1.0, GridUnitType.Star),
            });
            columsDef.Add(new ColumnDefinition
            {
                Width = new GridLength(1.0, GridUnitType.Star),
            });
            columsDef.Add(new ColumnDefinition
            {
                Width = new GridLength(1.0, GridUnitType.Star),
            });
            columsDef.Add(new ColumnDefinition
            {
                Width = new GridLength(1.0, GridUnitType.Star),
            });
            this.ColumnDefinitions = columsDef;
        }
    }
}
