/*
 * Content view whose layout comes entirely from its XAML markup, which is compiled at build time.
 */
using Microsoft.Maui.Controls.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesTerritoires.UC;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class UC_LesTerritoires_Informations : Microsoft.Maui.Controls.ContentView
{
    public UC_LesTerritoires_Informations()
    {
        // Builds the controls declared in the XAML; without this call the view stays empty.
        InitializeComponent();
    }
}
