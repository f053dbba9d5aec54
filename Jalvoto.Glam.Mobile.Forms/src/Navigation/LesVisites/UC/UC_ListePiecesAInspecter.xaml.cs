/*
 * Xamarin.Forms content view whose layout comes from its compiled XAML, with no logic of its own.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UC_ListePiecesAInspecter : ContentView
    {
        #region == CONSTRUCTEUR ==
        public UC_ListePiecesAInspecter()
        {
            // Builds the controls declared in the XAML; without this call the view stays empty.
            InitializeComponent();
        }
        #endregion
    }
}
