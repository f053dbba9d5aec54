/*
 * A reusable view whose layout and content come from its paired XAML markup.
 */
namespace Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesProduits.UC;

public partial class UC_Produit : ContentView
{
    public UC_Produit()
    {
        // Builds the controls declared in that XAML.
        InitializeComponent();
    }
}
