/*
 * A content view whose layout comes entirely from its compiled XAML markup.
 */
namespace Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesOrganismes.UC;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class UC_Organisme_CHR : ContentView
{
    public UC_Organisme_CHR()
    {
        InitializeComponent();
    }
}
