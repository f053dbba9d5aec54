/*
 * Invoice pivot chart source: FactureExportVisite at 0 and FactureExport at 1.
 */
namespace Jalvoto.Glam.Models.Enums
{
    public enum eTypeFactureGraphePivot
    {
        FactureExportVisite = 0,
        FactureExport
    }
}
