/*
 * Shows a ResultatVeloViewModel with the navigation bar hidden, and passes each layout size to the
 * bound view model once its data context implements IBaseViewModel.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesVisites;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LaVisiteVeloView : MvvmCross.Forms.Views.MvxContentView<ResultatVeloViewModel> {
        /// <summary>
        /// Stays false until a data context implementing IBaseViewModel is seen, and is never
        /// cleared after that.
        /// </summary>
        bool bindingContextLoaded = false;

        public LaVisiteVeloView() {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }

        protected override void OnBindingContextChanged() {
            if (BindingContext.DataContext is IBaseViewModel) { bindingContextLoaded = true; }
            base.OnBindingContextChanged();
        }

        protected override void OnSizeAllocated(double width, double height) {
            // Sizes allocated before that point are not forwarded, and the conditional cast skips
            // any later data context that is not an IBaseViewModel.
            if (bindingContextLoaded) {
                (BindingContext.DataContext as IBaseViewModel)?.SizeAllocatedChanged(width, height);
            }
            base.OnSizeAllocated(width, height);
        }
    }
}
