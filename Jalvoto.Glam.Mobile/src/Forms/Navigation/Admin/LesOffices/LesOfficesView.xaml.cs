using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesOffices;
using Jalvoto.Glam.Mobile.Forms.Controls;
using Jalvoto.Glam.Mobile.Forms.Fonts;
using Syncfusion.Maui.DataGrid;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesOffices;

/// <summary>
/// Vue onglet "Les offices" : liste paginée (style grille existant dans l'app).
/// </summary>
public partial class LesOfficesView : ContentView
{
    /// <summary>
    /// Columns, paging and commands are all declared in the XAML; the code-behind only loads it.
    /// </summary>
    public LesOfficesView()
    {
        InitializeComponent();
    }
}
