/*
 * Sizes each grid row past the first individually: the constructor subscribes to QueryRowHeight,
 * and the handler answers each query with the grid's GetRowHeight value.
 */
using Jalvoto.Glam.Mobile.Forms.Controls;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UC_LaVisite_GrilleDeControleVelo : ContentView
    {
        public UC_LaVisite_GrilleDeControleVelo()
        {
            InitializeComponent();
            // Subscribed after InitializeComponent, which assigns GrilleControle.
            GrilleControle.QueryRowHeight += DataGrid_QueryRowHeight;
        }

        private void DataGrid_QueryRowHeight(object sender, QueryRowHeightEventArgs e)
        {
            try
            {
                // Row index 0 keeps the grid's default height.
                if (e.RowIndex > 0)
                {
                    double newHeight = GrilleControle.GetRowHeight(e.RowIndex);
                    e.Height = newHeight;
                    // Handled makes the grid use the assigned Height.
                    e.Handled = true;

                }
            }
            catch { }
        }
    }
}
