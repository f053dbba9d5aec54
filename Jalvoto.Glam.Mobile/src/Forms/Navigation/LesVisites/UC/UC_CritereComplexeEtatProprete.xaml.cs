/*
 * A MAUI content view whose layout is declared in XAML compiled at build time; the code-behind
 * only loads it.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class UC_CritereComplexeEtatProprete : ContentView
{
	public UC_CritereComplexeEtatProprete()
	{
		// Builds the child controls declared in the XAML; without this call the view shows
		// nothing.
		InitializeComponent();
	}
}
