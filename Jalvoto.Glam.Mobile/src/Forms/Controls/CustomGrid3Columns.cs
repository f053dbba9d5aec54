/*
 * Grid with three equal star-sized columns; each takes 1 of 3 stars, so at 300 units wide, before
 * spacing, each column gets 100.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace Jalvoto.Glam.Mobile.Forms.Controls;

public class CustomGrid3Columns : CustomGridBaseColumns
{
    public CustomGrid3Columns()
    {
        ColumnDefinitions = new ColumnDefinitionCollection
        {
            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
        };
    }
}
