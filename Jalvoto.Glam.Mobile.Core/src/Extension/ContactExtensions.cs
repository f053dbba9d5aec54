/*
 * Builds a contact label: the raison sociale if it is present, otherwise nom then prenom separated
 * by a space, followed by " - " and the commune when one is given.
 */
using System.Text;

namespace Jalvoto.Glam.Mobile.Core.Extension
{
    public class ContactExtensions
    {
        public static string GetNomPrenomCommune(string nom, string prenom, string raisonSociale, string commune = null)
        {
            StringBuilder sb = new StringBuilder();
            if (!string.IsNullOrEmpty(raisonSociale))
            {
                sb.Append(raisonSociale);
            }
            else
            {
                if (!string.IsNullOrEmpty(nom))
                {
                    sb.Append(nom);
                }

                // With an empty nom the label starts with a space; for example, prenom "B" alone
                // gives " B".
                if (!string.IsNullOrEmpty(prenom))
                {
                    sb.Append(" ");
                    sb.Append(prenom);
                }
            }

            if (!string.IsNullOrEmpty(commune))
            {
                if (sb.Length > 0) sb.Append(" - ");
                sb.Append(commune);
            }
            return sb.ToString();
        }
    }
}
