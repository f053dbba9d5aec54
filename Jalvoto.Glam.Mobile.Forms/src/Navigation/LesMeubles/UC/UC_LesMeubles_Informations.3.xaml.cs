using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesMeubles.UC
{
    public partial class UC_LesMeubles_Informations : ContentView
    {
    }
}
