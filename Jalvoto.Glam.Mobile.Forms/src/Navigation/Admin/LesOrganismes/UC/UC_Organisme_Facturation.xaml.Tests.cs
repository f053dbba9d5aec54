/*
 * A Xamarin.Forms content view whose entire layout comes from its XAML markup.
 */
using System.Runtime.CompilerServices;
using Jalvoto.Glam.Mobile.Forms.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesOrganismes.UC
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UC_Organisme_Facturation : ContentView
    {
        public UC_Organisme_Facturation()
        {
            // Builds the children declared in the XAML; without this call the view shows nothing.
            InitializeComponent();
        }
    }
}
