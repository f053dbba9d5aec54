/*
 * Visit states numbered 1 to 3: to do, in progress, done.
 */
namespace Jalvoto.Glam.Models.Enums
{
    public enum eEtatVisite
    {
        AFaire = 1,
        EnCours = 2,
        Termine = 3,
    }
}
