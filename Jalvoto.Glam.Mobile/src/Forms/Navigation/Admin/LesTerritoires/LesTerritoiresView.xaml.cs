/*
 * A content view whose constructor only builds the layout from its paired XAML.
 */
namespace Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesTerritoires;

public partial class LesTerritoiresView : ContentView
{
    public LesTerritoiresView()
    {
        InitializeComponent();
    }
}
