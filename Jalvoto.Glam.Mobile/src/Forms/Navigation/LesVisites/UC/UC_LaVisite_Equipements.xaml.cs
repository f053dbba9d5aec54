/*
 * Code-behind for a reusable view whose layout comes from XAML.
 */
namespace  Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC;

public partial class UC_LaVisite_Equipements : ContentView
{
    public UC_LaVisite_Equipements()
    {
        // Builds the controls declared in the XAML markup.
        InitializeComponent();
    }
}
