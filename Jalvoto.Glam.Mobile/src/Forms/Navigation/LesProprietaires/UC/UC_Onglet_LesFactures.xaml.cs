/*
 * MAUI content view whose layout comes from its XAML, compiled at build time.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesProprietaires.UC
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UC_Onglet_LesFactures : ContentView
    {
        public UC_Onglet_LesFactures()
        {
            // Creates the XAML-declared controls, which are unavailable until this returns.
            InitializeComponent();
        }
    }
}
