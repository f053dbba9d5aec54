namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesMeubles;

/// <summary>
/// Vue de ficha meuble (Reflet de la vue Etablissement)
/// </summary>
public partial class LesMeublesDetailView : ContentView
{
    /// <summary>
    /// Layout, tabs and popups are declared in the XAML; no code-behind logic.
    /// </summary>
    public LesMeublesDetailView()
    {
        // Must run before any bindings or named elements are used.
        InitializeComponent();
    }
}
