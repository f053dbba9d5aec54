

/*
 * Code-behind for a content view whose layout is declared in compiled XAML markup.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesTerritoires.UC
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UC_Territoire : ContentView
    {
        public UC_Territoire()
        {
            // Builds the controls declared in the paired XAML; without this call the view stays
            // empty.
            InitializeComponent();
        }
    }
}
