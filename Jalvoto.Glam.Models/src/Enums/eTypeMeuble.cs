/*
 * Meublé kinds numbered 1 to 3, the last being Autre for anything else.
 */
namespace Jalvoto.Glam.Models.Enums
{
    public enum eTypeMeuble
    {
        MeubleTourisme=1,
        ChambreHote,
        Autre
    }
}
