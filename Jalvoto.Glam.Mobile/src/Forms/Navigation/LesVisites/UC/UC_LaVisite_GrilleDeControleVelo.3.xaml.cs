/*
 * Code-behind for a compiled XAML content view, whose constructor does nothing but build the
 * layout declared in the paired markup.
 */
namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC;

using Jalvoto.Glam.Mobile.Core.Forms.Common.UC;
using Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.VM;
using Jalvoto.Glam.Mobile.ViewModel.Navigation.LesVisites;
using Jalvoto.Glam.Models.Contracts.ViewModels.Navigation.LesVisites;


[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class UC_LaVisite_GrilleDeControleVelo : ContentView
{
	public UC_LaVisite_GrilleDeControleVelo()
	{
		// Builds the elements defined in the XAML; any named element stays null until this call
		// has run.
		InitializeComponent();
	}
}
