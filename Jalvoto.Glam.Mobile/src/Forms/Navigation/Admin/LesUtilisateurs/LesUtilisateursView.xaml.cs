/*
 * A MAUI content view whose layout comes from its paired XAML, compiled at build time.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Syncfusion.Maui.DataGrid;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesUtilisateurs;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class LesUtilisateursView : ContentView
{
	public LesUtilisateursView()
	{
        // Builds the XAML-defined elements; named controls are null until this runs.
        InitializeComponent();
    }
}
