/*
 * Builds this content view from its compiled XAML markup, then sets the attached navigation-bar
 * flag on it to hidden.
 */
namespace Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesTerritoires;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class LesTerritoiresDetailView : ContentView
{
#region Constructeurs, destructeurs...
	public LesTerritoiresDetailView()
	{
		InitializeComponent();

        NavigationPage.SetHasNavigationBar(this, false);
    }
    #endregion
}
