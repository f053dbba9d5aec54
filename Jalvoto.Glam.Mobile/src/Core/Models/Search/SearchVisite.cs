/*
 * Counts how many visit search criteria are filled; only a non-empty owner name counts.
 */
namespace Jalvoto.Glam.Mobile.Core.Models.Search;

internal class SearchVisite
{
    public string NomProprietaire { get; internal set; }

    internal int Count()
    {
        int count = 0;
        if (!string.IsNullOrEmpty(NomProprietaire))
            count++;
        return count;
    }
}
