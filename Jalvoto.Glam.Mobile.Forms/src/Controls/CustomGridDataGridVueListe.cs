/*
 * A grid with two rows and no row spacing: the first sized to its content (Auto), the second
 * taking all remaining height (Star).
 */
using Xamarin.Forms;

namespace Jalvoto.Glam.Mobile.Forms.Controls
{
    public class CustomGridDataGridVueListe : Grid
    {
        public CustomGridDataGridVueListe()
        {
            // Zero spacing puts the two rows flush against each other, with no gap between them.
            this.RowSpacing = 0;
            var rowsDef = new RowDefinitionCollection();
            rowsDef.Add(new RowDefinition
            {
                Height = new GridLength(1.0, GridUnitType.Auto)
            });
            rowsDef.Add(new RowDefinition
            {
                Height = new GridLength(1, GridUnitType.Star)
            });
            this.RowDefinitions = rowsDef;
        }
    }
}
