/*
 * MAUI content view code-behind whose compiled XAML markup is loaded when the view is constructed.
 */
#pragma warning disable XFC0007, XFC0004
namespace Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesProduitsBoutique;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class LesProduitsBoutiqueView : ContentView
{
    public LesProduitsBoutiqueView()
    {
        // Builds the controls declared in the paired XAML file.
        InitializeComponent();
    }

}
