/*
 * Code-behind for a XAML view, compiled at build time and built when constructed.
 */
using Microsoft.Maui.Controls.Xaml;


namespace Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesGrillesTarifaires
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LesGrillesTarifaires
    {
        public LesGrillesTarifaires()
        {
            // Creates the controls declared in the matching XAML; named elements stay unset until
            // this runs.
            InitializeComponent();
        }
    }
}
