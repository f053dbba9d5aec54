using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
      public partial class UC_LaVisite_GrilleDeControleCHR : ContentView
      {
            /// <summary>
            /// Handler pour le Row Height.
            /// </summary>
            /// <param name="sender"></param>
            /// <param name="e"></param>
            private void DataGrid_QueryRowHeight(object sender, QueryRowHeightEventArgs e)
            {
                // Any exception while measuring is swallowed, so the grid falls back to its
                // default row height instead of breaking the visit screen.
                try
                {
                    //Si hauteur de ligne en index > 0
                    if (e.RowIndex > 0)
                    {
                        //Mesure automatique de la hauteur des colonnes pour la ligne concernée
                        var Hauteur = SfDataGridHelpers.GetRowHeight(this.GrilleControle, e.RowIndex);
                        //Ajustement de la hauteur.
                        e.Height = Hauteur;
                        // Without Handled the computed height is ignored.
                        e.Handled = true;
                    }
                }
                catch { }
            }

            public UC_LaVisite_GrilleDeControleCHR()
            {
                  InitializeComponent();
                  // Subscribed after InitializeComponent, since GrilleControle only exists once
                  // the XAML has loaded.
                  GrilleControle.QueryRowHeight += DataGrid_QueryRowHeight;
            }
      }
}
