/*
 * Lays children out in six equal star-width columns on top of the base grid's 24-unit column
 * spacing.
 */
using Jalvoto.Glam.Mobile.Core.ViewModels;

namespace Jalvoto.Glam.Mobile.Forms.Controls;

public class CustomGrid6Columns : CustomGridBaseColumns
{
    public CustomGrid6Columns()
    {
        // With five 24-unit gaps, a width of 720 leaves 600, split in sixths to give 100 per
        // column.
        this.ColumnDefinitions = new ColumnDefinitionCollection()
        {
            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
        };
    }

}
