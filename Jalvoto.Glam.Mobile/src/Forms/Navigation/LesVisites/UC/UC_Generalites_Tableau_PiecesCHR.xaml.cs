/*
 * Code-behind for a content view that only loads its paired XAML layout.
 */
namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC;

public partial class UC_Generalites_Tableau_PiecesCHR : ContentView
{
	public UC_Generalites_Tableau_PiecesCHR()
	{
		InitializeComponent();
	}
}
