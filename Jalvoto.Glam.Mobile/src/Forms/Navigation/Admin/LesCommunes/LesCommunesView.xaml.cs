using Jalvoto.Glam.Mobile.Forms.Controls;
using Serilog;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Controls.PlatformConfiguration;
using Microsoft.Maui.Controls.PlatformConfiguration.AndroidSpecific;
using Syncfusion.Maui.DataGrid;
using Syncfusion.Maui.Data;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesCommunes;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesCommunes;

/// <summary>
/// Vue de gestion des communes avec filtrage par CodePostal et CRUD
/// </summary>
public partial class LesCommunesView : ContentView
{
    /// <summary>
    /// Constructor only; filtering, saving and deleting live in the view model.
    /// </summary>
    public LesCommunesView()
    {
        // Builds the XAML tree; the grid binds to the pager's PagedSource through x:Reference, so
        // both named elements exist only after this call.
        InitializeComponent();
    }
}
