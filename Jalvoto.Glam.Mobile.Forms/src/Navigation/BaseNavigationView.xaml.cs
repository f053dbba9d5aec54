/*
 * Page for BaseNavigationViewModel that hides its navigation bar and, on every size allocation,
 * stores the new dimensions in DeviceHelper and then notifies the view model.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MvvmCross.Forms.Views;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Jalvoto.Glam.Mobile.Core.Helpers;

namespace Jalvoto.Glam.Mobile.Forms.Navigation
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BaseNavigationView : MvxContentPage<BaseNavigationViewModel>
    {

        public BaseNavigationView()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            SizeChanged += MainPageSizeChanged;
        }

        void MainPageSizeChanged(object sender, EventArgs e)
        {
            var height = Height;
            var width = Width;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            // Dimensions are stored before the view model is notified, so DeviceHelper already
            // holds the new size during that callback; without an IBaseViewModel data context, no
            // notification happens.
            DeviceHelper.UpdateDimensions(width, height);

            (BindingContext?.DataContext as IBaseViewModel)?.SizeApplicationChanged();

            base.OnSizeAllocated(width, height);
        }
    }
}
