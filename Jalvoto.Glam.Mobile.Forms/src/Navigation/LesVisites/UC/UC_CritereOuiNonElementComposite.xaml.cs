/*
 * Code-behind for a content view whose XAML is compiled at build time; the constructor only loads
 * that markup.
 */
using Jalvoto.Glam.Mobile.Forms.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UC_CritereOuiNonElementComposite : ContentView
    {
        #region Constructeur
        public UC_CritereOuiNonElementComposite()
        {
            // Builds the visual tree from the XAML; without this call the view stays empty and its
            // named elements stay null.
            InitializeComponent();
        }
        #endregion
    }
}
