/*
 * Code-behind for a MAUI view whose controls come from its XAML.
 */
using Microsoft.Maui.Controls;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesReclamations;

public partial class LesReclamationsDetailView : ContentView
{
    public LesReclamationsDetailView()
    {
        // Builds the XAML-declared controls; named elements are null before this runs.
        InitializeComponent();
    }
}
