/*
 * Code-behind for a MAUI ContentView whose layout is defined in XAML and compiled at build time.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC
{
   [XamlCompilation(XamlCompilationOptions.Compile)]
   public partial class UC_LaVisite_Resultat : ContentView
   {
      public UC_LaVisite_Resultat()
      {
         // Builds the XAML-declared children; they are unset until this call runs.
         InitializeComponent();
      }
   }
}
