/*
 * Numbering modes, from Aucun at 0 to ParClient at 3.
 */
namespace Jalvoto.Glam.Models.Enums
{
    public enum eTypeNumerotation
    {
        Aucun,
        Manuel,
        Incremental,
        ParClient
    }
}
