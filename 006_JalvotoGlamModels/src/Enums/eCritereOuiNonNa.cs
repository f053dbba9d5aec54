namespace Jalvoto.Glam.Models.Enums
{
    /// <summary>
    /// Three-state answer for a criterion, starting at 1 so that 0 is left undefined.
    /// </summary>
    public enum eCritereOuiNonNa
    {
        Indefini = 1,
        NonConcerne = 2,
        Vrai = 3,
        Faux = 4
    }
}
