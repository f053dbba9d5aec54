/*
 * Housing types numbered 1 to 4: house, apartment, studio, loft.
 */
namespace Jalvoto.Glam.Models.Enums
{
    public enum eTypeLogement
    {
        Maison = 1,
        Appartement,
        Studio,
        Loft
    }
}
