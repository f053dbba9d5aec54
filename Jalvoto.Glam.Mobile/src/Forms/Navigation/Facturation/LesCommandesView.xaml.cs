/*
 * Code-behind for a MAUI content view whose layout is declared in XAML.
 */
namespace Jalvoto.Glam.Mobile.Forms.Navigation.Facturation
{
    public partial class LesCommandesView : global::Microsoft.Maui.Controls.ContentView
    {
        public LesCommandesView()
        {
            // Builds the controls declared in the paired XAML markup.
            InitializeComponent();
        }
    }
}
