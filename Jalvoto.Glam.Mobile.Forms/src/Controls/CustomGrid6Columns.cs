/*
 * A grid with six equal star columns, built in the constructor, with the 24-unit column gap
 * inherited from CustomGridBaseColumns.
 */
using Jalvoto.Glam.Mobile.Forms.Controls;
using Xamarin.Forms;

namespace Jalvoto.Glam.Mobile.Forms.Controls
{
    public class CustomGrid6Columns : CustomGridBaseColumns
    {
        public CustomGrid6Columns()
        {
            var columsDef = new ColumnDefinitionCollection();
            // Each column has weight 1 star, so each takes a sixth of the width left after five
            // 24-unit gaps: at a width of 480, (480 − 120) / 6 = 60 per column. Adding or removing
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
            columsDef.Add(new ColumnDefinition
            {
                Width = new GridLength(1.0, GridUnitType.Star),
            });
            this.ColumnDefinitions = columsDef;
        }
    }
}
