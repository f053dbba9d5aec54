/*
 * Code-behind for a reusable Xamarin.Forms content view whose layout is defined entirely in its
 * compiled XAML, with no state or logic of its own.
 */
using Jalvoto.Glam.Moteur.Models.Commun;
using Jalvoto.Glam.Moteur.Models.Standalone;
using Jalvoto.Glam.Mobile.Forms.Controls;
using Jalvoto.Glam.Models.Referentiels.Restitution;
using MvvmCross.Forms.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Jalvoto.Glam.Models.LesVisites;
using Jalvoto.Glam.Models.RA_RS.Vente;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class UC_CritereMajeurMineur : ContentView
	{


		public UC_CritereMajeurMineur()
		{
			// Builds the visual tree from the XAML, so any named child element is null until this
			// call returns.
			InitializeComponent();
		}
	}
}
