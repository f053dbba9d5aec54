/*
 * A reusable content view whose constructor builds its XAML-defined layout.
 */
namespace Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesGrillesTarifaires.UC;

public partial class UC_GrillesTarifaire : ContentView
{
    public UC_GrillesTarifaire()
    {
        // Named XAML elements exist only after this call.
        InitializeComponent();
    }
}
