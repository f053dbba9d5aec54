/*
 * Declares a MAUI content view whose layout comes from its paired XAML, compiled at build time.
 */
namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC;
[Microsoft.Maui.Controls.Xaml.XamlCompilationAttribute(Microsoft.Maui.Controls.Xaml.XamlCompilationOptions.Compile)]
public partial class UC_LaVisite_SuiviAdminCHR : Microsoft.Maui.Controls.ContentView
{
    public UC_LaVisite_SuiviAdminCHR()
    {
        // Builds the child controls from the XAML markup; without this call the view shows
        // nothing.
        InitializeComponent();
    }
}
