/*
 * Code-behind for a content view; its constructor only builds the XAML-declared layout.
 */
namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesProprietaires.UC;

public partial class UC_Onglet_CommandesFactures : ContentView
{
	public UC_Onglet_CommandesFactures()
	{
        InitializeComponent();


    }

}
