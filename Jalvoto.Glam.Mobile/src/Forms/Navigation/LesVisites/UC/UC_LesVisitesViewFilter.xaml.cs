/*
 * A MAUI content view whose code-behind loads its compiled XAML and handles one button click wired
 * there.
 */
using System;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class UC_LesVisitesViewFilter : ContentView
{
   public UC_LesVisitesViewFilter()
    {
        // Builds the XAML-defined children, so named elements stay null until this runs.
        InitializeComponent();
    }

    private void Button_Clicked(object sender, EventArgs e)
    {
        var f = this.Parent;
    }
}
