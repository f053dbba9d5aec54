/*
 * Code-behind for a XAML-defined view whose only behavior is building its markup when constructed.
 */
using Jalvoto.Glam.Mobile.Forms.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class UC_LaVisite_Generalites : ContentView
{
    public UC_LaVisite_Generalites()
    {
        // Creates the controls declared in the paired XAML; named elements stay null until this
        // runs.
        InitializeComponent();
    }
}
