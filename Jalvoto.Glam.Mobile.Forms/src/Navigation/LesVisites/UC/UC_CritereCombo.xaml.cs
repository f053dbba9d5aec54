/*
 * A Xamarin.Forms view whose whole layout comes from its compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UC_CritereCombo : ContentView
    {
        #region Constructeur

        public UC_CritereCombo()
        {
            // Builds the children declared in the XAML, so they exist once construction finishes.
            InitializeComponent();
        }
        #endregion
    }
}
