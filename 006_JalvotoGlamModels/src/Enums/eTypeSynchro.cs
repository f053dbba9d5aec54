namespace Jalvoto.Glam.Models.Enums
{
    /// <summary>
    /// Visite is set to 3, so value 2 is unused.
    /// </summary>
    public enum eTypeSynchro
    {
        Contact = 0,
        Meuble,
        Visite = 3
    }
}
