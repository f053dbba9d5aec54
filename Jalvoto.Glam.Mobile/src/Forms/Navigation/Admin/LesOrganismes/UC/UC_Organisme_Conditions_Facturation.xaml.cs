/*
 * Content view whose constructor builds its interface from the paired XAML markup.
 */
namespace Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesOrganismes.UC;

public partial class UC_Organisme_Conditions_Facturation : ContentView
{
	public UC_Organisme_Conditions_Facturation()
	{
		InitializeComponent();
	}
}
