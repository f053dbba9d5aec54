/*
 * Outcome of a criterion, numbered from Acquis at 0 to NonApplicable at 4.
 */
namespace Jalvoto.Glam.Models.Enums
{
    public enum eResultatCritere
    {
        Acquis = 0,
        NonAcquis,
        NonRepondu,
        ReponduMaisNonCalculablePourLeMoment,
        NonApplicable
    }
}
