using Jalvoto.Glam.Mobile.Forms.Controls;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC;


[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class UC_LaVisite_VersionsCHR : ContentView
{
	/// <summary>
	/// Grid rows and per-row commands bind through the inherited BindingContext, which must expose
	/// Versions and an IResultat ancestor.
	/// </summary>
	public UC_LaVisite_VersionsCHR()
	{
		InitializeComponent();
	}
}
