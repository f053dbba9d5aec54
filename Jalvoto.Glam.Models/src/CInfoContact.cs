/*
 * Holds a contact's identity, address and phone fields, and builds two display strings from them.
 * A company name, when present, takes the place of the personal name parts.
 */
using System;
using System.Text;

namespace Jalvoto.Glam.Models
{
    public class CInfoContact
    {
        public Guid? ID { get; set; }
        public string Nom { get; set; }
        public string Prenom { get; set; }
        public string RaisonSociale { get; set; }
        public string Civilite { get; set; }

        public string ContCodePostal { get; set; }
        public string CommNom { get; set; }
        public string ContAdresse3 { get; set; }
        public string ContAdresse2 { get; set; }
        public string ContAdresse1 { get; set; }
        public string ContCedex { get; set; }

        public string ContTelephone { get; set; }
        public string CommuneID { get; set; }
        public string PaysID { get; set; }

        public Guid OrganismeId { get; set; }

        /// <summary>
        /// Recomputed from the current fields on every read, through GetNomComplet.
        /// </summary>
        public string NomComplet => GetNomComplet();

        /// <summary>
        /// A non-empty RaisonSociale is returned alone. Otherwise Civilite and Prenom are each
        /// appended with a trailing space, then Nom is appended. For example, Civilite "Mme",
        /// Prenom "A" and Nom "B" give "Mme A B".
        /// </summary>
        public string GetNomComplet()
        {
            StringBuilder sb = new StringBuilder();
            if (!string.IsNullOrEmpty(RaisonSociale))
            {
                sb.Append(RaisonSociale);
            }
            else
            {
                if (!string.IsNullOrEmpty(Civilite))
                {
                    sb.Append(Civilite);
                    sb.Append(" ");
                }
                if (!string.IsNullOrEmpty(Prenom))
                {
                    sb.Append(Prenom);
                    sb.Append(" ");
                }
                if (!string.IsNullOrEmpty(Nom))
                {
                    sb.Append(Nom);
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// The name part is RaisonSociale alone, or else Nom followed by a space and Prenom.
        /// CommNom is then added after " - ", but only when something came before it. For example,
        /// Nom "B", Prenom "A" and CommNom "C" give "B A - C", and CommNom alone gives "C".
        /// </summary>
        public string GetNomPrenomCommune()
        {
            StringBuilder sb = new StringBuilder();
            if (!string.IsNullOrEmpty(RaisonSociale))
            {
                sb.Append(RaisonSociale);
            }
            else
            {
                if (!string.IsNullOrEmpty(Nom))
                {
                    sb.Append(Nom);
                }
                if (!string.IsNullOrEmpty(Prenom))
                {
                    sb.Append(" ");
                    sb.Append(Prenom);
                }
            }
            if (!string.IsNullOrEmpty(CommNom))
            {
                if (sb.Length > 0)
                {
                    sb.Append(" - ");
                }
                sb.Append(CommNom);
            }
            return sb.ToString();
        }
    }
}
