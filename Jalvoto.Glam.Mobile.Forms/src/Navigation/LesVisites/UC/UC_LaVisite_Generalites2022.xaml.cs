/*
 * Code-behind for a XAML-compiled content view; its only code is a constructor that builds the
 * layout declared in markup.
 */
using Jalvoto.Glam.Mobile.Core.Constants;
using Jalvoto.Glam.Mobile.Core.ViewModels.Partages.Gestionnaire;
using Jalvoto.Glam.Mobile.Forms.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UC_LaVisite_Generalites2022 : ContentView
    {
        public UC_LaVisite_Generalites2022()
        {
            // Builds the XAML tree, so controls named in markup stay null until this runs.
            InitializeComponent();
        }
    }
}
