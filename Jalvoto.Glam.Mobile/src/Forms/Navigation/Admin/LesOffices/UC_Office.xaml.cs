/*
 * A MAUI content view whose layout comes from its paired XAML, compiled at build time.
 */
using Jalvoto.Glam.Mobile.Forms;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesOffices;

[XamlCompilation(XamlCompilationOptions.Compile)]

public partial class UC_Office : ContentView
{
    public UC_Office()
    {
        // Builds the controls declared in the XAML; named elements stay null until this runs.
        InitializeComponent();
    }
}
