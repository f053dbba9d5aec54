/*
 * Code-behind for a reusable content view whose constructor only builds the controls declared in
 * its XAML markup.
 */
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesVisites;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC
{
    public partial class UC_ListePiecesAInspecter : ContentView
    {
        public UC_ListePiecesAInspecter()
        {
            InitializeComponent();
        }
    }
}
