/*
 * Backs a MAUI content view whose layout is compiled from its XAML at build time.
 */
namespace Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesOrganismes
{
	[global::Microsoft.Maui.Controls.Xaml.XamlCompilationAttribute(global::Microsoft.Maui.Controls.Xaml.XamlCompilationOptions.Compile)]
	public partial class LesOrganismesView : global::Microsoft.Maui.Controls.ContentView
	{
		public LesOrganismesView()
		{
			// Builds the XAML-declared content; named elements stay null until this call.
			InitializeComponent();
		}
	}
}
