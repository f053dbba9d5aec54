/*
 * Hides the navigation bar and passes each later size allocation to the bound view model once a
 * binding context implementing IBaseViewModel has been set.
 */
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites;

public partial class LaVisiteCHRView : ContentView
{
    /// <summary>
    /// Stays true once set, so sizes allocated before a view model is bound are not forwarded.
    /// </summary>
    bool bindingContextLoaded;

    public LaVisiteCHRView()
    {
        InitializeComponent();
        NavigationPage.SetHasNavigationBar(this, false);
    }

    protected override void OnBindingContextChanged()
    {
        if (BindingContext is IBaseViewModel)
        {
            bindingContextLoaded = true;
        }

        base.OnBindingContextChanged();
    }

    protected override void OnSizeAllocated(double width, double height)
    {
        // If the context later changes to a non-IBaseViewModel object, the null-conditional cast
        // skips the call.
        if (bindingContextLoaded)
        {
            (BindingContext as IBaseViewModel)?.SizeAllocatedChanged(width, height);
        }
        base.OnSizeAllocated(width, height);
    }
}
