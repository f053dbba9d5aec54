/*
 * Code-behind for a XAML-defined Xamarin.Forms view, compiled at build time, adding no behavior
 * beyond loading its layout.
 */
using Jalvoto.Glam.Mobile.Forms.Controls;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesProprietaires;
using MvvmCross.Forms.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesProprietaires
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LesProprietairesView : ContentView
    {
        public LesProprietairesView()
        {
            // Named XAML elements stay unset until this runs.
            InitializeComponent();
        }
    }
}
