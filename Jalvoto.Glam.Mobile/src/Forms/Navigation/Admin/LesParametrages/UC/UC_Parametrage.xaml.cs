/*
 * A reusable content view whose whole layout comes from its XAML markup.
 */
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesParametrages;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesParametrages.UC;

public partial class UC_Parametrage : ContentView
{
    public UC_Parametrage()
    {
        // Builds the XAML-declared controls; they can't be used before this call.
        InitializeComponent();
    }
}
