/*
 * MAUI content view whose code-behind only loads its XAML layout.
 */
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesVisites;
using Syncfusion.Maui.Popup;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites
{
    public partial class LaVisiteView : ContentView
    {
        public LaVisiteView()
        {
            // Without this call, the view renders empty.
            InitializeComponent();
        }
    }
}
