/*
 * MAUI content view whose layout is defined in XAML compiled at build time.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class UC_LaVisite_EligibiliteVelo : ContentView
{
	public UC_LaVisite_EligibiliteVelo()
	{
		// Builds the XAML-declared controls; any named elements are null before this runs.
		InitializeComponent();
	}
}
