/*
 * Code-behind for a reusable view whose layout is defined entirely in XAML.
 */
namespace Jalvoto.Glam.Mobile.Forms.Navigation.Facturation.UC;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class UC_Facture_Recherche : ContentView
{
    public UC_Facture_Recherche()
    {
        // Builds the XAML-declared child elements.
        InitializeComponent();
    }
}
