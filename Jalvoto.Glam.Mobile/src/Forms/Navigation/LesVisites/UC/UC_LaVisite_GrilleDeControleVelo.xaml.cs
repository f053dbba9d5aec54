/*
 * Builds a view whose data grid is given shared multi-line cell renderers and row heights computed
 * per row.
 */
using Jalvoto.Glam.Mobile.Forms.Controls;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC;

public partial class UC_LaVisite_GrilleDeControleVelo : ContentView
{
    public UC_LaVisite_GrilleDeControleVelo()
    {
        InitializeComponent();

        // GrilleControle exists only after InitializeComponent has run, so both helper calls must
        // follow it.
        DataGridMultiLineHelpers.ConfigureMultiLineRenderers(GrilleControle);
        GrilleControle.QueryRowHeight += DataGridMultiLineHelpers.HandleQueryRowHeight;
    }
}
