/*
 * Code-behind for a MAUI content view whose layout comes from compiled XAML.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesProprietaires.UC;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class UC_Onglet_Informations : ContentView
{
  public UC_Onglet_Informations()
  {
    // Builds the XAML-declared children; named elements are null before this call.
    InitializeComponent();
  }
}
