/*
 * Attribute categories numbered 1 to 5, from general items to eligibility.
 */
namespace Jalvoto.Glam.Models.Enums
{
    public enum eAttributCategorie
    {
        Generalites = 1,
        Equipements = 2,
        Services = 3,
        Restauration = 4,
        Eligibilite = 5
    }
}
