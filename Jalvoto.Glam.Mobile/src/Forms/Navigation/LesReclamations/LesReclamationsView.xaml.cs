
/*
 * Code-behind for a XAML content view; the constructor builds the elements declared in its markup.
 */
namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesReclamations;

public partial class LesReclamationsView : ContentView
{
	public LesReclamationsView()
	{
		InitializeComponent();
	}

	async void Calendar_Clicked(object sender, System.EventArgs e)
	{
	}

}
