/*
 * File kinds numbered from Aucun at 0 to Log at 4.
 */
namespace Jalvoto.Glam.Models.Enums
{
    public enum eTypeFichier
    {
        Aucun = 0,
        Contact,
        Meublé,
        Visite,
        Log,
    }
}
