/*
 * Two-row grid with no gap between rows, where the second row gets twice the height of the first.
 */
namespace Jalvoto.Glam.Mobile.Forms.Controls;

public class CustomGridDataGridVueListe : Grid
{
    public CustomGridDataGridVueListe()
    {
        this.RowSpacing = 0;
        // Star weights 1 and 2 split a height of 300 into 100 and 200.
        this.RowDefinitions = new RowDefinitionCollection()
        {
            new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
            new RowDefinition { Height = new GridLength(2, GridUnitType.Star) }
        };
    }

}
