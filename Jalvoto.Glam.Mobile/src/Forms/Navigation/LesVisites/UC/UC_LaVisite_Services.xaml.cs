/*
 * Reusable view whose constructor only builds the layout declared in its paired XAML.
 */
namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC;

public partial class UC_LaVisite_Services : ContentView
{
    public UC_LaVisite_Services()
    {
        InitializeComponent();
    }
}
