/*
 * A grid with two equal star columns, built as a fresh collection in the constructor, with the
 * 24-unit column gap inherited from CustomGridBaseColumns.
 */
using Jalvoto.Glam.Mobile.Forms.Controls;
using Xamarin.Forms;

namespace Jalvoto.Glam.Mobile.Forms.Controls
{
    public class CustomGrid2Columns : CustomGridBaseColumns
    {
        public CustomGrid2Columns()
        {
            var columsDef = new ColumnDefinitionCollection();
            columsDef.Add(new ColumnDefinition
            {
                Width = new GridLength(1.0,GridUnitType.Star),
            });
            columsDef.Add(new ColumnDefinition
            {
                Width = new GridLength(1.0,GridUnitType.Star),
            });
            // Assigning a new collection replaces whatever column definitions the grid held
            // before.
            this.ColumnDefinitions = columsDef;
        }
    }
}
