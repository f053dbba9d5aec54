/*
 * Content view whose constructor only builds the layout declared in its XAML.
 */
using Microsoft.Extensions.DependencyInjection;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesOrganismes.UC;

public partial class UC_Organisme_Velos : ContentView
{
	public UC_Organisme_Velos()
	{
		InitializeComponent();
	}
}
