/*
 * Content view with no logic of its own; its constructor only builds the XAML-defined layout.
 */
namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC;

public partial class UC_LaVisite_Menu_HebergementVelo : ContentView
{
	public UC_LaVisite_Menu_HebergementVelo()
	{
		InitializeComponent();
	}
}
