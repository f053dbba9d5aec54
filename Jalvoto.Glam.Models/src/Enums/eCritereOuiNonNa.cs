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
        Faux = 4,
        // Names the criterion view models give to the same answers ("NC" is None; only a yes
        // counts as met, which the "avec réserves" test reads).
        NonDefini = Indefini,
        None = NonConcerne,
        Oui = Vrai,
        Non = Faux,
        Avecreserves = Vrai
    }
}
