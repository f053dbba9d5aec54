/*
 * Code-behind for a reusable content view; its constructor only loads the compiled XAML layout.
 */
using Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesOrganismes;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class UC_Organisme : ContentView
{
    public UC_Organisme()
    {
        InitializeComponent();
    }
}
