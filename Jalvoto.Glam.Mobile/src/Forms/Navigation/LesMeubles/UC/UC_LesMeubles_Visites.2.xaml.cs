namespace Jalvoto.Glam.Mobile.Forms.Navigation.LesMeubles.UC;

// Cette classe gère le Datagrid des Visites
public partial class UC_LesMeubles_Visites
{
    // Constructeur
    public UC_LesMeubles_Visites()
    {
        // Chargting du composant
        InitializeComponent();
    }
}
