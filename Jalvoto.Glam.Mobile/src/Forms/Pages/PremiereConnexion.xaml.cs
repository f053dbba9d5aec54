/*
 * Code-behind for a ContentView whose constructor only loads its XAML layout.
 */
using Jalvoto.Glam.Mobile.Forms.Converters;

namespace Jalvoto.Glam.Mobile.Forms.Pages;

public partial class PremiereConnexionView : ContentView
{
    public PremiereConnexionView()
    {
        InitializeComponent();
    }
}
