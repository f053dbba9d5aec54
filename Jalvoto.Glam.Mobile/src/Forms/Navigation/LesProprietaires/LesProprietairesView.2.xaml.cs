using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesProprietaires;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class LesProprietairesView : ContentView
{

}
