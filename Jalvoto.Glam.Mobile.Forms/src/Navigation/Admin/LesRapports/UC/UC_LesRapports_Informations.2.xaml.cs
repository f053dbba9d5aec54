using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesRapports.UC
{    
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UC_LesRapports_Informations : ContentView
    {
    }
}
