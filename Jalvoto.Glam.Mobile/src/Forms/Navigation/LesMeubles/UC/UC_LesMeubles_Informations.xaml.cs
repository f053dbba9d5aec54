/*
 * Code-behind for a content view that builds its XAML-declared layout on construction.
 */
using System;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesMeubles.UC;

public partial class UC_LesMeubles_Informations : ContentView
{
    public UC_LesMeubles_Informations()
    {
        // Must run first so elements named in the XAML exist.
        InitializeComponent();
    }

    private async void Calendar_Clicked(object sender, EventArgs e)
    {
        
    }
}
