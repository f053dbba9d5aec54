/*
 * Hides the navigation bar and passes the view's allocated size on to its view model, but only
 * after a binding context holding an IBaseViewModel has arrived. OnBindingContextChanged sets the
 * flag that OnSizeAllocated checks.
 */
using MvvmCross.Forms.Views;
using MvvmCross.Base;
using MvvmCross.Binding.BindingContext;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Jalvoto.Glam.Mobile.Forms.Navigation;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesVisites;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LaVisiteCHRView : MvxContentView<ResultatVisiteCHRViewModel>
    {
        /// <summary>
        /// Once set to true, this flag is never cleared.
        /// </summary>
        private bool bindingContextLoaded;

        public LaVisiteCHRView()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }

        protected override void OnBindingContextChanged()
        {
            // A null or non-matching DataContext fails this test and leaves the flag unchanged.
            if (BindingContext.DataContext is IBaseViewModel)
            {
                bindingContextLoaded = true;
            }
            base.OnBindingContextChanged();
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            // The null-conditional call below still skips the forward if DataContext is no longer
            // an IBaseViewModel.
            if (bindingContextLoaded)
            {
                (this.BindingContext.DataContext as IBaseViewModel)?.SizeAllocatedChanged(width, height);
            }
            base.OnSizeAllocated(width, height);
        }
    }
}
