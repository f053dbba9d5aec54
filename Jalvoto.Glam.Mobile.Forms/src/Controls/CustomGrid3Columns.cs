/*
 * A grid with three equal star columns, built in the constructor, with the 24-unit column gap
 * inherited from CustomGridBaseColumns.
 */
using Jalvoto.Glam.Mobile.Forms.Controls;
using Xamarin.Forms;

namespace Jalvoto.Glam.Mobile.Forms.Controls
{
    public class CustomGrid3Columns : CustomGridBaseColumns
    {
        public CustomGrid3Columns()
        {
            var columsDef = new ColumnDefinitionCollection();
            // Each column has weight 1 star, so each takes a third of the width left after the two
            // gaps: at a width of 372, (372 − 48) / 3 = 108 per column.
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
