/*
 * Lays children out in four equal star-width columns, with the 24-unit column spacing that its
 * base constructor sets.
 */
namespace Jalvoto.Glam.Mobile.Forms.Controls;

public class CustomGrid4Columns : CustomGridBaseColumns
{
    public CustomGrid4Columns()
    {

        // Equal 1* weights split the width left after three 24-unit gaps, so a width of 472 gives
        // 100 per column.
        this.ColumnDefinitions = new ColumnDefinitionCollection()
        {
            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
        };


    }

}
