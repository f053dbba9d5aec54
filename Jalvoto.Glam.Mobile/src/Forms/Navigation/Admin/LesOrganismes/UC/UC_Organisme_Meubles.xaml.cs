/*
 * MAUI content view whose constructor only loads its XAML-declared layout.
 */
namespace Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesOrganismes.UC;

public partial class UC_Organisme_Meubles : global::Microsoft.Maui.Controls.ContentView
{
	public UC_Organisme_Meubles()
	{
		// Without this call the view shows no child controls.
		InitializeComponent();
	}
}
