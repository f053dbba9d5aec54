/*
 * Two-row grid with 16 units between rows, the second row twice as tall as the first.
 */
namespace Jalvoto.Glam.Mobile.Forms.Controls;

public class CustomGridVueListe : Grid
{
    public CustomGridVueListe()
    {
        this.RowSpacing = 16;
        // A height of 316 less the 16-unit gap leaves 300, split into 100 and 200.
        this.RowDefinitions = new RowDefinitionCollection()
        {
            new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
            new RowDefinition { Height = new GridLength(2, GridUnitType.Star) }
        };
    }

}
