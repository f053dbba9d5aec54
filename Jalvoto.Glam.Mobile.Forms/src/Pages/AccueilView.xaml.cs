/*
 * Code-behind for a view with two Syncfusion SfDataGrid controls and a row of layout cells: the
 * constructor points both grids' QueryRowHeight at one handler that fits each non-header row to
 * its content, and each size allocation keeps a single SizeChanged handler attached, which
 * switches between a wide and a narrow layout at a width of 1232.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Syncfusion.SfDataGrid.XForms;
using Syncfusion.XForms.Buttons;
using Jalvoto.Glam.Mobile.Forms.Controls;

namespace Jalvoto.Glam.Mobile.Forms.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AccueilView : ContentView
    {
        public AccueilView()
        {
            InitializeComponent();

            this.dataExtraitesGrid.QueryRowHeight += DataGrid_QueryRowHeight;
            this.dataGrid.QueryRowHeight += DataGrid_QueryRowHeight;
            
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            // Removing before adding leaves exactly one SizeChanged subscription, even though
            // OnSizeAllocated runs on every layout pass.
            SizeChanged -= MainPageSizeChanged;
            SizeChanged += MainPageSizeChanged;
        }

        private void MainPageSizeChanged(object sender, EventArgs e)
        {
            // Example: a width of 1300 gives 100-unit side margins and 20-unit horizontal padding
            // on each of the eight cells, while a width of 1232 or less resets all of them to
            // zero.
            if (this.Width > 1232)
            {
                this.MarginPage.Margin = new Thickness(100, 0, 100, 0);

                this.CellAction.Padding = new Thickness(20, 0);
                this.CellAdr.Padding = new Thickness(20, 0);
                this.CellComm.Padding = new Thickness(20, 0);
                this.CellDate.Padding = new Thickness(20, 0);
                this.CellDeno.Padding = new Thickness(20, 0);
                this.CellEtat.Padding = new Thickness(20, 0);
                this.CellPro.Padding = new Thickness(20, 0);
                this.CellVers.Padding = new Thickness(20, 0);
            }
            else
            {
                this.MarginPage.Margin = new Thickness(0);

                this.CellAction.Padding = new Thickness(0);
                this.CellAdr.Padding = new Thickness(0);
                this.CellComm.Padding = new Thickness(0);
                this.CellDate.Padding = new Thickness(0);
                this.CellDeno.Padding = new Thickness(0);
                this.CellEtat.Padding = new Thickness(0);
                this.CellPro.Padding = new Thickness(0);
                this.CellVers.Padding = new Thickness(0);
            }
        }

        private void DataGrid_QueryRowHeight(object sender, QueryRowHeightEventArgs e)
        {
            if (e.RowIndex > 0)//Header index value is 0 and  we are not going to alter the height of header row
            {
                // If the cast or the measurement throws, the exception is dropped and the row
                // keeps its default height.
                try
                {
                    // Casting the sender lets the same handler serve both grids; GetRowHeight
                    // measures the row's content.
                    var height = (sender as SfDataGrid).GetRowHeight(e.RowIndex);

                    e.Height = height;
                    // Handled must be true for the grid to use the assigned height instead of its
                    // default row height.
                    e.Handled = true;
                }
                catch (Exception)
                {
                    
                }
            }
        }
    }
}
