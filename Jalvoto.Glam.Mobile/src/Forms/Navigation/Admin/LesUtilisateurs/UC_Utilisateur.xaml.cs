/*
 * A MAUI content view whose layout is defined in compiled XAML.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesUtilisateurs;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class UC_Utilisateur : ContentView
{
    public UC_Utilisateur()
    {
        // Loads the XAML-declared elements, so code touching them must run after this.
        InitializeComponent();
    }
}
