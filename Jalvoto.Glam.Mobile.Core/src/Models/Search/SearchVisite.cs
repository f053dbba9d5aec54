/*
 * Holds visit search input and counts how many of its criteria are filled.
 */
namespace Jalvoto.Glam.Mobile.Core.Models.Search
{
    internal class SearchVisite
    {
        public string NomProprietaire { get; internal set; }

        /// <summary>
        /// Gives 1 when NomProprietaire is non-empty and 0 otherwise; null and "" both count as
        /// unset.
        /// </summary>
        internal int Count()
        {
            int count = 0;
            if (!string.IsNullOrEmpty(NomProprietaire))
            {
                count++;
            }
            return count;
        }
    }
}
