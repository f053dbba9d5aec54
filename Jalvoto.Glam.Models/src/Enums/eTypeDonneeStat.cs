/*
 * Statistics subject, numbered 1 to 3: owners, meublés, visits.
 */
namespace Jalvoto.Glam.Models.Enums;

public enum eTypeDonneeStat
{
    Proprietaires = 1,
    Meubles,
    Visites
}
