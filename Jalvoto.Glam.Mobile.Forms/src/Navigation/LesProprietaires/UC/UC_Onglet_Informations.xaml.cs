/*
 * A compiled XAML content view whose constructor only loads its markup-defined layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesProprietaires.UC
{

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UC_Onglet_Informations : ContentView
	{
		public UC_Onglet_Informations ()
		{

            // Named elements from the XAML stay unset until this call runs.
            this.InitializeComponent ();
		}
	}
}
