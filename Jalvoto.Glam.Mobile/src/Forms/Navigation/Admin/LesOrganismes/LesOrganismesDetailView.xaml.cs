using Jalvoto.Glam.Mobile.Forms.Converters;
using Jalvoto.Glam.Mobile.Forms.Fonts;
using Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesOrganismes.UC;

namespace Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesOrganismes;

/// <summary>
/// Page de détail d'Organisme affichant son nom et les rubriques de sa fiche.
/// </summary>
public partial class LesOrganismesDetailView : ContentView
{
    #region Constructor

    /// <summary>
    /// Initialise une nouvelle page de détail d'Organisme.
    /// </summary>
    public LesOrganismesDetailView()
    {
        InitializeComponent();

        // The XAML header already draws its own back button and the organisation's name, so the
        // navigation bar is switched off to avoid showing both.
        NavigationPage.SetHasNavigationBar( this, false );
    }

    #endregion
}
