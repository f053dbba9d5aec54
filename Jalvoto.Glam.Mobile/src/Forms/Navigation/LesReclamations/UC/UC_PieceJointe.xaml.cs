/*
 * A MAUI content view whose layout comes entirely from its compiled XAML, with no added logic.
 */
namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesReclamations.UC;

[global::Microsoft.Maui.Controls.Xaml.XamlCompilation(global::Microsoft.Maui.Controls.Xaml.XamlCompilationOptions.Compile)]
public partial class UC_PieceJointe : global::Microsoft.Maui.Controls.ContentView
{
	public UC_PieceJointe()
	{
		// Builds the controls declared in the paired XAML; without this call the view stays empty.
		InitializeComponent();
	}
}
