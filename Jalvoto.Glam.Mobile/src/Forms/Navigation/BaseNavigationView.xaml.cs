/*
 * Shows a page without a navigation bar, bound to the application-wide view model, and passes each
 * size it is allocated to DeviceHelper before the base layout handling runs.
 */
using Jalvoto.Glam.Mobile.Core.Helpers;
using System;
using Jalvoto.Glam.Mobile.Core.ViewModels;

namespace Jalvoto.Glam.Mobile.Forms.Navigation;

public partial class BaseNavigationView : ContentPage
{
    public BaseNavigationView()
    {
        NavigationPage.SetHasNavigationBar(this, false);
        InitializeComponent();
        // The view model comes from ApplicationViewModel.Instance rather than being created by
        // this page.
        BindingContext = ApplicationViewModel.Instance.BaseNavigationViewModel;

        SizeChanged += MainPageSizeChanged;
    }

    private void MainPageSizeChanged(object sender, EventArgs e)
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
        DeviceHelper.UpdateDimensions(width, height);
        base.OnSizeAllocated(width, height);
    }
}
