/*
 * Sets up the control grid view so that, after multi-line renderers are configured, each data
 * row's height is the helper's single-line height but never below 60.
 */
using Jalvoto.Glam.Mobile.Forms.Controls;
using Syncfusion.Maui.DataGrid;
using Syncfusion.Maui.DataGrid.Helper;
using System;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC;

public partial class UC_LaVisite_GrilleDeControle:ContentView {
	public UC_LaVisite_GrilleDeControle() {
		InitializeComponent();

        DataGridMultiLineHelpers.ConfigureMultiLineRenderers(GrilleControle);

        GrilleControle.QueryRowHeight += DataGrid_QueryRowHeight;
    }

    private void DataGrid_QueryRowHeight(object? sender,Syncfusion.Maui.DataGrid.DataGridQueryRowHeightEventArgs e) {

        if(sender is not SfDataGrid grid)
            return;

        // Ignorer la ligne d'en-tête
        if(e.RowIndex <= 0)
            return;

        // If the helper returns 40 the row gets 60, and if it returns 85 the row gets 85.
        e.Height=Math.Max(
            60,
            SfDataGridHelpers.GetRowHeight(
                grid,
                e.RowIndex,
                singleLine: true
            )
        );

        // Marking the event handled makes the grid use this height.
        e.Handled=true;
    }
}
