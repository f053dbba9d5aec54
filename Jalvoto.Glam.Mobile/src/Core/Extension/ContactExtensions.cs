/*
 * Builds a one-line contact label: the company name when present, otherwise the surname followed
 * by the first name, then the commune after a dash.
 */
using System.Linq;
using System.Text;

namespace Jalvoto.Glam.Mobile.Core.Extension
{
    public class ContactExtensions
    {
        /// <summary>
        /// Example: nom "N", prenom "P", no raisonSociale and commune "C" give "N P - C"; a
        /// non-empty raisonSociale replaces both names.
        /// </summary>
        public static string GetNomPrenomCommune(string nom, string prenom, string raisonSociale,string commune=null)
        {
            StringBuilder sb = new StringBuilder();
            if (!string.IsNullOrEmpty(raisonSociale))
            {
                sb.Append(raisonSociale);
            }
            else 
            {
                if (!string.IsNullOrEmpty(nom))
                    sb.Append(nom);
                // The space is added even without a surname, so a first name alone gives a leading
                // space, as in " P".
                if (!string.IsNullOrEmpty(prenom))
                {
                    sb.Append(" ");
                    sb.Append(prenom);
                }
            }
            if (!string.IsNullOrEmpty(commune))
            {
                // The dash appears only when something precedes it; with no name at all the result
                // is just the commune.
                if (sb.Length > 0)
                {
                    sb.Append(" - ");
                }
                sb.Append(commune);
            }
            return sb.ToString();
        }
    }   
}
