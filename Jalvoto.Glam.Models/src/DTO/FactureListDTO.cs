/*
 * Invoice list row holding the ID, date, number, TTC amount, settled flag and client name parts;
 * FactClient builds one display label from those parts.
 */
using System;
using System.Text;

namespace Jalvoto.Glam.Models.DTO
{
    public class FactureListDTO
    {
        public Guid FactureId { get; set; }
        public DateTime FactDate { get; set; }
        public string FactNumero { get; set; }
        public decimal FactMontantTTC { get; set; }
        public bool? FactRegle { get; set; }
        public string ContRaisonSociale { get; set; }
        public string ContCivilite { get; set; }
        public string ContPrenom { get; set; }
        public string ContNom { get; set; }
        public string CommNom { get; set; }
        
        /// <summary>
        /// Uses ContRaisonSociale when it is set, and otherwise ContNom followed by a space and
        /// ContPrenom, then appends " - " and CommNom; e.g. Nom "N", Prenom "P" and CommNom "C"
        /// give "N P - C".
        /// </summary>
        public string FactClient
        {
            get
            { 
                StringBuilder sb = new StringBuilder();

                if (!string.IsNullOrEmpty(ContRaisonSociale))
                    sb.Append(ContRaisonSociale);
                else
                {
                    if (!string.IsNullOrEmpty(ContNom))
                        sb.Append(ContNom);

                    if (!string.IsNullOrEmpty(ContPrenom))
                    {
                        sb.Append(" ");
                        sb.Append(ContPrenom);
                    }
                }

                if (!string.IsNullOrEmpty(CommNom))
                {
                    // The separator goes in only after some name text, so a lone CommNom "C" gives
                    // just "C".
                    if (sb.Length > 0)
                        sb.Append(" - ");

                    sb.Append(CommNom);
                }

                return sb.ToString();
            }
        }
    }
}
