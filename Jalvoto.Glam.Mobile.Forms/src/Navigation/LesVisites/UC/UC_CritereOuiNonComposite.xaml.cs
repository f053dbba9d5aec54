/*
 * Code-behind for a Xamarin.Forms view built from compiled XAML, with no logic of its own.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UC_CritereOuiNonComposite : ContentView
    {
        #region Public

        public UC_CritereOuiNonComposite()
        {
            // Named XAML elements stay null until this runs.
            InitializeComponent();
        }

        #endregion
    }
}
