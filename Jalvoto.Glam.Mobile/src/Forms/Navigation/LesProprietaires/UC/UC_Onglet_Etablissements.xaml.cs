/*
 * Code-behind for a MAUI ContentView whose content is defined in XAML compiled at build time.
 */
namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesProprietaires.UC;

[global::Microsoft.Maui.Controls.Xaml.XamlCompilation(global::Microsoft.Maui.Controls.Xaml.XamlCompilationOptions.Compile)]
public partial class UC_Onglet_Etablissements : ContentView
{
	public UC_Onglet_Etablissements()
	{
		// Builds the XAML-declared content; named elements stay null until this call returns.
		InitializeComponent();
	}
}
