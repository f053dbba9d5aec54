/*
 * Code-behind for a Xamarin.Forms content view whose XAML is compiled at build time; the
 * constructor only loads that markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Jalvoto.Glam.Mobile.Forms.Utils;

using Xamarin.Essentials;

using MvvmCross.ViewModels;
using MvvmCross.Commands;
using MvvmCross.Base;

using Jalvoto.Glam.Mobile.Core.Utils;

using Acr.UserDialogs;
using MvvmCross;
using Jalvoto.Glam.Mobile.Forms.LayoutManager;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UC_LaVisite_SuiviAdmin_Complement : ContentView
    {
        public UC_LaVisite_SuiviAdmin_Complement()
        {
            // Builds the child elements declared in the matching XAML; any code touching them must
            // run after this call.
            InitializeComponent();
        }
    }
}
