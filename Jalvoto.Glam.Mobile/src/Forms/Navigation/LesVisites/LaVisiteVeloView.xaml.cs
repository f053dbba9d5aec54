using Jalvoto.Glam.Mobile.Core.ViewModels.Base;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites;

public partial class LaVisiteVeloView : ContentView
{
    bool bindingContextLoaded;

    public LaVisiteVeloView()
    {
        InitializeComponent();

        NavigationPage.SetHasNavigationBar(this, false);
    }

    protected override void OnBindingContextChanged()
    {
        // The flag follows whether the current BindingContext is a view-model, so size changes
        // only cast BindingContext while it is an IBaseViewModel.
        bindingContextLoaded = BindingContext is IBaseViewModel;

        base.OnBindingContextChanged();
    }

    protected override void OnSizeAllocated(double width, double height)
    {
        // Sizes allocated before a view-model is bound are skipped, not replayed.
        if (bindingContextLoaded)
        {
            (BindingContext as IBaseViewModel).SizeAllocatedChanged(width, height);
        }

        base.OnSizeAllocated(width, height);
    }
}
