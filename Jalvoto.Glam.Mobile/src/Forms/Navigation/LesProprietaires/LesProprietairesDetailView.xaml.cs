/*
 * Code-behind for a XAML-compiled content view whose constructor only loads its markup.
 */
namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesProprietaires;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class LesProprietairesDetailView : ContentView
{
  public LesProprietairesDetailView()
	{
		InitializeComponent();
	}
}
