namespace Jalvoto.Glam.Models.Enums
{
    /// <summary>
    /// Rating levels as the engine indexes Critere.StatutParCategorie (1 to 5).
    /// </summary>
    public enum eTypeCategorieMoteur
    {
        Categorie1 = 1,
        Categorie2 = 2,
        Categorie3 = 3,
        Categorie4 = 4,
        Categorie5 = 5
    }
}
