/*
 * Code-behind for a reusable content view that only loads its XAML layout.
 */
namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesMeubles.UC;

public partial class UC_Meuble : ContentView
{
    public UC_Meuble()
    {
        InitializeComponent();
    }
}
