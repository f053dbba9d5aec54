/*
 * Statistics pivot charts numbered 0 to 2, ending with CA.
 */
namespace Jalvoto.Glam.Models.Enums
{
    public enum eTypeStatistiqueGraphePivot
    {
        MeublesClasses = 0,
        VisitesParTechnicien,
        CA
    }
}
