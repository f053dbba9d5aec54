/*
 * Hides the navigation bar, then forwards each size allocation to the binding context's
 * SizeAllocatedChanged whenever that context is an IBaseViewModel, tracked by a flag refreshed on
 * every binding context change.
 */
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesVisites;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Syncfusion.Maui.Popup;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites;

public partial class LaVisite2022View : ContentView
{
    /// <summary>
    /// Updated on every binding context change, true only while the binding context is an
    /// IBaseViewModel.
    /// </summary>
    private bool bindingContextLoaded = false;

    public LaVisite2022View()
    {
        InitializeComponent();
        NavigationPage.SetHasNavigationBar(this, false);
    }

    protected override void OnBindingContextChanged()
    {
        this.bindingContextLoaded = BindingContext is IBaseViewModel;

        base.OnBindingContextChanged();
    }

    protected override void OnSizeAllocated(double width, double height)
    {
        // A null or non-IBaseViewModel context leaves the flag false, so forwarding is skipped and
        // the cast below cannot yield null.
        if (this.bindingContextLoaded)
        {
            (this.BindingContext as IBaseViewModel).SizeAllocatedChanged(width, height);
        }
        base.OnSizeAllocated(width, height);
    }
} 
