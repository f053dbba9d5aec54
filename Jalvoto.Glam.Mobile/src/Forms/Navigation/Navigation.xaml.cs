/*
 * Code-behind for a navigation shell that hosts a swappable content view, wraps the navigation bar
 * in a horizontal scroll view and shows a floating admin submenu panel over an overlay.
 * MontrerPanelAdmin binds the submenu items, positions the panel and shows the overlay.
 * CacherPanelAdmin hides the overlay and unbinds the items. The open menu is shared through a
 * field, so a background tap can reset that menu's flags after closing.
 */
using System;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Header;
using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace Jalvoto.Glam.Mobile.Forms.Navigation;

public partial class Navigation
{
    public View ContentPage
    {
        get
        {
            return _ContentPage;
        }
        set
        {
            _ContentPage = value;
            // Assigning also replaces the content shown by Page.
            Page.Content = _ContentPage;
        }
    }

    private View _ContentPage;

    private double WidthPage;
    /// <summary>
    /// Menu whose panel is open, or null when the panel is closed.
    /// </summary>
    private ElementNavigationViewModel _menuAdminOuvert;

    public void MontrerPanelAdmin(ElementNavigationViewModel menu, double x)
    {
        _menuAdminOuvert = menu;
        BindableLayout.SetItemsSource(AdminPanelList, menu.ListeElementNavigationSubMenu);

        // Clamp to avoid the panel being pushed off-screen on narrow windows
        double maxX = Math.Max(0, Width - AdminPanelBorder.WidthRequest);
        // Example: with Width 400 and WidthRequest 250, maxX is 150, so x 300 becomes 150 and x
        // -20 becomes 0.
        AdminPanelBorder.Margin = new Thickness(Math.Min(Math.Max(x, 0), maxX), 0, 0, 0);
        AdminOverlay.IsVisible = true;
    }

    public void CacherPanelAdmin()
    {
        AdminOverlay.IsVisible = false;
        _menuAdminOuvert = null;

        // Unbinding is queued on the dispatcher, so the items stay bound until the queued call
        // runs.
        Dispatcher.Dispatch(() => BindableLayout.SetItemsSource(AdminPanelList, null));
    }

    private void OnAdminOverlayBackgroundTapped(object sender, TappedEventArgs e)
    {
        // Captured first because CacherPanelAdmin sets the field to null.
        var menu = _menuAdminOuvert;
        CacherPanelAdmin();
        if (menu != null)
        {
            menu.IsShow = false;
            menu.IsSelected = false;
        }
    }

    private void OnAdminPanelTapped(object sender, TappedEventArgs e)
    {
        // Tap inside the panel must not propagate to the overlay background
    }

    public Navigation()
    {
        InitializeComponent();

        // NavigationBar leaves ScrollNavBar, where the XAML put it, for the horizontal ScrollView.
        ScrollNavBar.Children.Clear();
        var scrollNav = new ScrollView()
        {
            Orientation = ScrollOrientation.Horizontal,
            Content = NavigationBar
        };

        // The narrow-layout sizes are applied at construction.
        MainPageSizeLess1050();

        ScrollNavBar.Children.Add(scrollNav);
    }

    protected override void OnSizeAllocated(double width, double height)
    {
        base.OnSizeAllocated(width, height);
        this.SizeChanged += MainPageSizeChanged;
    }

    void MainPageSizeChanged(object sender, EventArgs e)
    {
    }

    void MainPageSizeMore1050()
    {
        ibHome.WidthRequest = 80;
        NavigationBar.Padding = new Thickness(25, 4);
        HeightNavBar.Height = 60;

        WidthPage = Width;
    }

    void MainPageSizeLess1050()
    {
        ibHome.WidthRequest = 60;
        NavigationBar.Padding = new Thickness(10, 5);

        WidthPage = Width;
    }
}
