/*
 * Code-behind for a MAUI content view whose XAML markup is compiled ahead of time.
 */
namespace Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesProduits;

[global::Microsoft.Maui.Controls.Xaml.XamlCompilation(global::Microsoft.Maui.Controls.Xaml.XamlCompilationOptions.Compile)]
public partial class LesProduitsDetailView : global::Microsoft.Maui.Controls.ContentView
{
	public LesProduitsDetailView()
	{
		// Builds the view's controls from that compiled markup.
		InitializeComponent();
	}
}
