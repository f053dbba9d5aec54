/*
 * Holds a user's identity, profile, credentials, signature, logo and organisation fields, and
 * derives two read-only strings from them: the ID as text and a combined name.
 */
using System;
using System.Text;

namespace Jalvoto.Glam.Models
{
    public class CInfoUtilisateur
    {
        public Guid ID { get; set; }
        public string Nom { get; set; }
        public string Prenom { get; set; }
        public long? TitreID { get; set; }
        public long Profil { get; set; }
        public string Email { get; set; }
        public string MotDePasse { get; set; }
        public string MotDePasseCrypte { get; set; }
        public DateTime? DateMAJ { get; set; }
        public string NomSignature { get; set; }
        public byte[] ContenuSignature { get; set; }
        public Guid? OrganismeID { get; set; }

        /// <summary>
        /// Guid.Empty gives an empty string instead of the all-zero Guid text. Any other value uses
        /// Guid.ToString's default hyphenated format.
        /// </summary>
        public string IDAsString
        {
            get
            {
                if (Guid.Empty == ID)
                {
                    return "";
                }
                return ID.ToString();
            }
        }

        /// <summary>
        /// Nom is followed by a space, then Prenom is appended. For example, Nom "B" and Prenom "A"
        /// give "B A".
        /// </summary>
        public string NomPrenom
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                if (!string.IsNullOrEmpty(Nom))
                {
                    sb.Append(Nom);
                    sb.Append(" ");
                }
                if (!string.IsNullOrEmpty(Prenom))
                {
                    sb.Append(Prenom);
                }
                return sb.ToString();
            }
        }
        public string Civilite { get; set; }
        public byte[] ContenuLogo { get; set; }


        /// <summary>
        /// Nullable, so a user with no deletion date has this left as null.
        /// </summary>
        public DateTime? UtilDateSuppression { get; set; }
    }
}
