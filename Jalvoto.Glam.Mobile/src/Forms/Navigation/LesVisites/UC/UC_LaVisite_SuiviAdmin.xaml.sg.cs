/*
 * A XAML-compiled MAUI content view that copies its binding context onto its visiVersion child
 * each time that context changes.
 */
#nullable enable
namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC;
[global::Microsoft.Maui.Controls.Xaml.XamlCompilationAttribute(global::Microsoft.Maui.Controls.Xaml.XamlCompilationOptions.Compile)]
public partial class UC_LaVisite_SuiviAdmin : global::Microsoft.Maui.Controls.ContentView
{
    public UC_LaVisite_SuiviAdmin()
    {
        InitializeComponent();
    }
    protected override void OnBindingContextChanged()
    {
        // Assigned before the base call, so visiVersion already holds the new context when the
        // base method raises BindingContextChanged.
        visiVersion.BindingContext = BindingContext;
        base.OnBindingContextChanged();
    }
}
