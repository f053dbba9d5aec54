
/*
 * Code-behind for a XAML-compiled content view that only loads its markup.
 */
namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class UC_LaVisite_Pieces_Chapitres : ContentView
{
    public UC_LaVisite_Pieces_Chapitres()
	{
		// Builds the controls declared in the paired XAML; without this call, the view stays
		// empty.
		InitializeComponent();
    }
}
