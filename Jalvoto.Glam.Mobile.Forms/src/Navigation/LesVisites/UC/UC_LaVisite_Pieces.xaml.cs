/*
 * Gives a visit-result view model of either accepted type a callback that animates the ScrollPiece
 * scroll view back to its top-left corner.
 */
using System;
using System.Threading.Tasks;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesVisites;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UC_LaVisite_Pieces : ContentView
    {
        public UC_LaVisite_Pieces()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            // The two checks are independent; a binding context of neither type gets no callback.
            if (BindingContext is ResultatVisiteViewModel)
            {
                (BindingContext as ResultatVisiteViewModel).ResetScrollView = ResetScroll;
            }
            if (BindingContext is ResultatVisite2022ViewModel)
            {
                (BindingContext as ResultatVisite2022ViewModel).ResetScrollView = ResetScroll;
            }


            base.OnBindingContextChanged();
        }
        public async Task ResetScroll()
        {
            // Scrolls to x=0, y=0 with animation; the returned task completes once the scroll
            // finishes.
            await ScrollPiece.ScrollToAsync(0, 0, true);
        }
    }
}
