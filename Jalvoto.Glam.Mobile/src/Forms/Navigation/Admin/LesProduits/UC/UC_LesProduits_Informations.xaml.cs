/*
 * Code-behind for a content view whose constructor only builds its XAML-defined layout.
 */
namespace Jalvoto.Glam.Mobile.Forms.Navigation.Admin.LesProduits.UC;

public partial class UC_LesProduits_Informations : ContentView
{
    #region CONTEXT ET CONSTRUCTEURS
    public UC_LesProduits_Informations()
    {
        // Named XAML elements stay unset until this call creates them.
        InitializeComponent();
    }
    #endregion
}
