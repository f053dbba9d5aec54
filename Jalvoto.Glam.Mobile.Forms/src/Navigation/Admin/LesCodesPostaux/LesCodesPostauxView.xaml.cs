/*
 * Code-behind for a XAML-compiled content view; its constructor only loads the markup-defined
 * layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesCodesPostaux
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LesCodesPostauxView : ContentView
    {
        public LesCodesPostauxView()
        {
            // Builds the controls from the compiled XAML, so named elements stay null until it
            // runs.
            InitializeComponent();
        }
    }
}
