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
        // The flag is set once a view-model arrives and never cleared, so later size changes still
        // cast BindingContext; a non-IBaseViewModel context then makes the cast null.
        if (BindingContext is IBaseViewModel)
            bindingContextLoaded = true;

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
