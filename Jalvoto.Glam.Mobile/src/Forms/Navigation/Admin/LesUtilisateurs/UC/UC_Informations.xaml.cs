/*
 * Code-behind for a reusable view that only loads its XAML layout.
 */
namespace Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesUtilisateurs.UC;

public partial class UC_Informations : ContentView
{

    public UC_Informations()
    {
        // Creates the controls declared in the paired XAML markup.
        InitializeComponent();
    }

}
