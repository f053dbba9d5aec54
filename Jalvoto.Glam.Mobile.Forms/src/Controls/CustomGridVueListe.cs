/*
 * A grid with two rows 16 apart: the first takes all remaining height (Star), and the second sizes
 * to its content (Auto).
 */
using Xamarin.Forms;

namespace Jalvoto.Glam.Mobile.Forms.Controls
{
    public class CustomGridVueListe : Grid
    {
        public CustomGridVueListe()
        {
            this.RowSpacing = 16;
            var rowsDef = new RowDefinitionCollection();
            rowsDef.Add(new RowDefinition
            {
                Height = new GridLength(1, GridUnitType.Star)
            });
            rowsDef.Add(new RowDefinition
            {
                Height = new GridLength(1.0, GridUnitType.Auto)
            });
            this.RowDefinitions = rowsDef;
        }
    }
}
