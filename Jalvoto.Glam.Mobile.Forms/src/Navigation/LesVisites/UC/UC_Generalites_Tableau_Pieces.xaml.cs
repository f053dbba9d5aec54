/*
 * Code-behind for a XAML-defined content view that adds no behaviour beyond loading its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UC_Generalites_Tableau_Pieces : ContentView
    {
        #region Constructeurs
        public UC_Generalites_Tableau_Pieces()
        {
            // Builds the controls declared in the XAML; without this call the view stays empty.
            InitializeComponent();
        }
        #endregion
    }
}
