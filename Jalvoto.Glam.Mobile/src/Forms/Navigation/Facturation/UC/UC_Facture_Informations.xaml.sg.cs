/*
 * Content view whose controls and layout come from its paired XAML, compiled through the XAML
 * compilation attribute.
 */
namespace Jalvoto.Glam.Mobile.Forms.Navigation.Facturation.UC;

[global::Microsoft.Maui.Controls.Xaml.XamlCompilationAttribute(global::Microsoft.Maui.Controls.Xaml.XamlCompilationOptions.Compile)]
public partial class UC_Facture_Informations : global::Microsoft.Maui.Controls.ContentView
{
    public UC_Facture_Informations()
    {
        // Builds the XAML-declared controls; fields named in the XAML stay null until this call.
        InitializeComponent();
    }
}
