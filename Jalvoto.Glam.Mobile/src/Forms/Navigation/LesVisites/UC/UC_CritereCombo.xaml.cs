/*
 * Code-behind for a XAML content view that only loads its declared markup.
 */
namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC;

public partial class UC_CritereCombo : ContentView
{
    public UC_CritereCombo()
    {
        InitializeComponent();
    }
}
