/*
 * A MAUI content view whose layout comes entirely from its paired XAML markup.
 */
namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC {
    
    
    /// <summary>
    /// UC_LaVisite_Versions
    /// </summary>
    [global::Microsoft.Maui.Controls.Xaml.XamlCompilationAttribute(global::Microsoft.Maui.Controls.Xaml.XamlCompilationOptions.Compile)]
    public partial class UC_LaVisite_Versions : global::Microsoft.Maui.Controls.ContentView {
        
        public UC_LaVisite_Versions() {
            // Loads that markup; named child elements are unset until this call.
            this.InitializeComponent();
        }
    }
}
