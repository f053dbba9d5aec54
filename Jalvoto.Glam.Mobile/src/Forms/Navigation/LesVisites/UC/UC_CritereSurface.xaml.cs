/*
 * MAUI content view whose layout comes entirely from its XAML, with no code-behind logic.
 */
using Jalvoto.Glam.Mobile.Forms.Controls;
using ContentView = Microsoft.Maui.Controls.ContentView;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC;

public partial class UC_CritereSurface : ContentView
{
    public UC_CritereSurface()
    {
        // Builds the XAML-declared controls; without this call the view renders empty.
        this.InitializeComponent();
    }
}
