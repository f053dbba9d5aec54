/*
 * Reusable view whose content comes entirely from its compiled XAML markup, with no code-behind
 * logic.
 */
using Microsoft.Maui.Controls.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesRapports
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UC_Rapport : ContentView
    {
        public UC_Rapport()
        {
            // Builds the child elements declared in the XAML for this view.
            this.InitializeComponent();
        }
    }
}
