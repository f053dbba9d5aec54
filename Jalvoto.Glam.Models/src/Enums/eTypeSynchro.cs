namespace Jalvoto.Glam.Models.Enums
{
    /// <summary>
    /// Visite is set to 3, so value 2 is unused.
    /// </summary>
    public enum eTypeSynchro
    {
        Contact = 0,
        Meuble,
        Visite = 3,
        // Names the mobile synchronisation (SynchronisationHelper) gives to the same entities.
        synchroContact = Contact,
        synchroMeuble = Meuble,
        synchroVisite = Visite
    }
}
