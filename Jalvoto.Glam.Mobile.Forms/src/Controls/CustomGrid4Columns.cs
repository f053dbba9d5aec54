/*
 * A grid with four equal star columns, built in the constructor, with the 24-unit column gap
 * inherited from CustomGridBaseColumns.
 */
using Jalvoto.Glam.Mobile.Forms.Controls;
using Xamarin.Forms;

namespace Jalvoto.Glam.Mobile.Forms.Controls
{
    public class CustomGrid4Columns : CustomGridBaseColumns
    {
        public CustomGrid4Columns()
        {
            var columsDef = new ColumnDefinitionCollection();
            // Each column has weight 1 star, so each takes a quarter of the width left after three
            // 24-unit gaps: at a width of 400, (400 − 72) / 4 = 82 per column.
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
