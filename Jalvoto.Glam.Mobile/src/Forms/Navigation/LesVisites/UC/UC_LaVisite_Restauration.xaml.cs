namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesVisites.UC;
/// <summary>
/// Page relative aux restaurants
/// </summary>
public partial class UC_LaVisite_Restauration : ContentView
{
    /// <summary>
    /// Constructeur
    /// </summary>
    public UC_LaVisite_Restauration()
        => InitializeComponent();
}
