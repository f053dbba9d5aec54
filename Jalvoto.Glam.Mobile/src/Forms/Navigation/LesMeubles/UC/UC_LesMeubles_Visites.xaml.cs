/*
 * Sizes each row after the first to fit its content by handling the grid's row-height query.
 */
using Jalvoto.Glam.Mobile.Forms.Controls;
using System.Collections.Generic;
using Microsoft.Maui.Controls;
using Syncfusion.Maui.DataGrid;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesMeubles.UC
{
    public partial class UC_LesMeubles_Visites : ContentView
    {
        public UC_LesMeubles_Visites()
        {
            InitializeComponent();
            // This must follow InitializeComponent, which creates dataGrid.
            dataGrid.QueryRowHeight += DataGrid_QueryRowHeight;
        }

        private void DataGrid_QueryRowHeight(object sender, DataGridQueryRowHeightEventArgs e)
        {
            try
            {
                // Row index 0 keeps the grid's default height.
                if (e.RowIndex > 0)
                {
                    e.Height = e.GetIntrinsicRowHeight(e.RowIndex, false, (List<string>)null);
                    // Marking the event handled makes the grid use the height just set.
                    e.Handled = true;
                }
            }
            catch
            {
            }
        }
    }
}
