/*
 * Grid with two equal star-sized columns; at 300 units wide, before spacing, each column gets 150.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace Jalvoto.Glam.Mobile.Forms.Controls;

public class CustomGrid2Columns : CustomGridBaseColumns
{
    public CustomGrid2Columns()
    {
        ColumnDefinitions = new ColumnDefinitionCollection
        {
            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
        };
    }
}
