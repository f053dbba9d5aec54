/*
 * Shows or hides a sub-menu panel on the nearest Navigation ancestor, aligned under this header
 * item, whenever its view model's IsShow changes and the item has sub-menus. Only one view model
 * is subscribed at a time: a new binding context swaps the handler, Loaded subscribes if nothing
 * is subscribed yet, and Unloaded unsubscribes and clears the reference.
 */
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Header;
using Jalvoto.Glam.Mobile.Forms.Controls;
using Jalvoto.Glam.Mobile.Helpers;
using System;
using System.Runtime.CompilerServices;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.Header;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class UC_Navigation_Element : ContentView
{
    /// <summary>
    /// The view model whose PropertyChanged is currently handled; null when the binding context is
    /// some other type or after unloading.
    /// </summary>
    ElementNavigationViewModel _viewModel;

    public UC_Navigation_Element()
    {
        InitializeComponent();
        this.Unloaded += OnUnloaded;    
        this.Loaded += OnLoaded;
    }

    protected override void OnBindingContextChanged()
    {
        base.OnBindingContextChanged();
        // Detach from the previous view model first, so a replaced context stops driving this
        // view.
        if (_viewModel != null)
            _viewModel.PropertyChanged -= OnViewModelPropertyChanged;

        _viewModel = BindingContext as ElementNavigationViewModel;

        if (_viewModel != null)
            _viewModel.PropertyChanged += OnViewModelPropertyChanged;
    }

    void OnLoaded(object sender, EventArgs e)
    {
        // Already subscribed through OnBindingContextChanged; subscribing again would run the
        // handler twice per change.
        if (_viewModel != null) return;
        _viewModel = BindingContext as ElementNavigationViewModel;
        if (_viewModel != null)
            _viewModel.PropertyChanged += OnViewModelPropertyChanged;
    }

    void OnUnloaded(object sender, EventArgs e)
    {
        if (_viewModel != null)
        {
            // After this, a later Loaded resubscribes to the same binding context.
            _viewModel.PropertyChanged -= OnViewModelPropertyChanged;
            _viewModel = null; // ✅ réinitialise la référence
        }
    }

    void OnViewModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        if (e.PropertyName != nameof(ElementNavigationViewModel.IsShow)) return;
        if (!_viewModel!.HasSubMenus) return;

        var navigation = TrouverNavigationAncetre();
        if (navigation is null) return;

        if (_viewModel.IsShow)
        {
            // Header position in the Navigation's coordinate space, so the panel lines up
            // horizontally with this item.
            double x = ItemHeader.GetBoundsRelativeTo(navigation).X;
            navigation.MontrerPanelAdmin(_viewModel, x);
        }
        else
        {
            navigation.CacherPanelAdmin();
        }
    }

    // Remonte l'arbre visuel jusqu'à trouver la Navigation
    Jalvoto.Glam.Mobile.Forms.Navigation.Navigation? TrouverNavigationAncetre()
    {
        Element? parent = Parent;
        // If no ancestor is a Navigation, null is returned and the handler does nothing.
        while (parent is not null)
        {
            if (parent is Jalvoto.Glam.Mobile.Forms.Navigation.Navigation nav)
                return nav;
            parent = parent.Parent;
        }
        return null;
    }
}
