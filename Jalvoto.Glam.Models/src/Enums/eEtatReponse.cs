namespace Jalvoto.Glam.Models.Enums
{
    /// <summary>
    /// Aucun and Tous share the value 0, so the two cannot be told apart once stored.
    /// </summary>
    public enum eEtatReponse
    {
        Aucun = 0,
        Tous = 0,
        Acquis = 1,
        NonAcquis = 2,
        NonRepondu = 3,
        // Names the 2011 grid's answer filter gives to the same states.
        Jamais = Tous,
        Oui = Acquis,
        Non = NonAcquis,
        NonApplicable = NonRepondu
    }
}
