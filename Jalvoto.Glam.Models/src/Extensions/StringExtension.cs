using System.Globalization;
using System.Linq;

namespace Jalvoto.Glam.Models.Extensions
{
    /// <summary>
    /// Extension des methodes de chaine de caractere.
    /// </summary>
    public static class StringExtension
    {
        /// <summary>
        /// Format une chaine de caractere en un format numero de telephone
        /// </summary>
        /// <returns>Le numero formate.</returns>
        /// <param name="s">Chaine à formater.</param>
        public static string ToPhoneNumber(this string s)
        {
            try
            {
                // Null, empty and international numbers starting with "+" or "00" are returned
                // unchanged.
                if (string.IsNullOrEmpty(s) || s.Contains("+") || s.StartsWith("00"))
                    return s;
                // Separators are removed and the text is parsed as a number, which drops leading
                // zeros; "0" is then added back. Example: "01.23.45.67.89" becomes 123456789,
                // formatted "1 23 45 67 89", giving "01 23 45 67 89".
                return "0" + Convert.ToInt64(s.Replace(" ", "").Replace("-", "").Replace(".", "").Replace("  ", "")).ToString("# ## ## ## ##");
            }
            catch (Exception)
            { 
                // Text that is not numeric, or too large for a long, is returned unchanged.
                return s;
            }
        }

        /// <summary>
        /// Convertit une chaine en date au format fr-FR (JJ/MM/AAAA)
        /// </summary>
        /// <returns>La date.</returns>
        /// <param name="s">Chaine à convertir.</param>
        public static DateTime? ToFrenchDate(this string s)
        {
            DateTime d;
            // Parsed with fr-FR rules, so "03/04/2024" is 3 April; null or unparsable text gives
            // null.
            if (!DateTime.TryParse(s,new CultureInfo("fr-FR"), System.Globalization.DateTimeStyles.None,out d))
                return null;
            else return d;
        }
    }
}
