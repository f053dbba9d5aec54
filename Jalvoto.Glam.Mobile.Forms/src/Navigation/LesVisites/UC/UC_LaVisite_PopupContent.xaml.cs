/*
 * Code-behind for a Xamarin.Forms content view whose layout is compiled from XAML and built when
 * the view is constructed.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UC_LaVisite_PopupContent : ContentView
    {
        #region Constructeur

        public UC_LaVisite_PopupContent()
        {
            // Creates the XAML-declared controls; named elements stay null before this call.
            InitializeComponent();
        }

        #endregion Constructeur
    }
}
