/*
 * Code-behind for a XAML content view defined entirely by its markup.
 */
namespace Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesGrillesTarifaires.UC;

public partial class UC_ProduitPrix : ContentView
{
    public UC_ProduitPrix()
    {
        // Builds the XAML-declared elements; without it the view stays empty.
        InitializeComponent();
    }
}
