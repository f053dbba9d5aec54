/*
 * Code-behind for a view whose markup is compiled at build time and loaded by its constructor.
 */
using System.CodeDom.Compiler;
using Xamarin.Forms.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesProprietaires.UC
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class UC_Onglet_LesFactures
	{
		public UC_Onglet_LesFactures ()
		{
			// Builds the controls declared in the XAML, so it must run before they are used.
			InitializeComponent ();
		}
	}
}
