namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class UC_CritereOuiNonElementComposite : ContentView
{
	/// <summary>
	/// Markup holds both variants; the bound IsOuiNon shows exactly one.
	/// </summary>
	public UC_CritereOuiNonElementComposite()
	{
		InitializeComponent();
	}
}
