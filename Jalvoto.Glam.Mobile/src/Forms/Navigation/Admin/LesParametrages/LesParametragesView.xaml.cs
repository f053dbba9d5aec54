/*
 * Code-behind for a XAML-defined content view that adds no logic of its own.
 */
namespace Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesParametrages;

public partial class LesParametragesView : ContentView
{
	public LesParametragesView()
	{
		// Builds the controls declared in the paired XAML markup.
		InitializeComponent();
	}
}
