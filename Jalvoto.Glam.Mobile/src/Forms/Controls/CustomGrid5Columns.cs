/*
 * Lays children out in five equal star-width columns, keeping the 24-unit column spacing from its
 * base.
 */
namespace Jalvoto.Glam.Mobile.Forms.Controls;

public class CustomGrid5Columns : CustomGridBaseColumns
{
    public CustomGrid5Columns()
    {

        // Each column is 1*, so a width of 524 less four 24-unit gaps leaves 428, giving 85.6 per
        // column.
        this.ColumnDefinitions = new ColumnDefinitionCollection()
        {
            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
        };


    }

}
