/*
 * Invoice export targets; the first member is 0 and the second 1.
 */
namespace Jalvoto.Glam.Models.Enums;

public enum eTypeExportFacture
{
    SAGE = 0,
    CIEL
}
