/*
 * Code-behind for a Xamarin.Forms content view that only builds its XAML-declared layout, compiled
 * ahead of time, when constructed.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.Data;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesGrillesTarifaires;
using Jalvoto.Glam.Mobile.Forms.Controls;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesGrillesTarifaires
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LesGrillesTarifaires : ContentView
    {
        public LesGrillesTarifaires()
        {
            // Builds the XAML content; fields for named markup elements stay null until this call
            // runs.
            InitializeComponent();
        }
    }
}
