/*
 * Code-behind for a XAML content view whose constructor builds its declared layout.
 */
namespace Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesOrganismes.UC;

public partial class UC_Organisme_Facturation : ContentView
{
    public UC_Organisme_Facturation() { InitializeComponent(); }
}
