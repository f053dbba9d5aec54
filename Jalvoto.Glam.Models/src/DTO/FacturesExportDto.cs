/*
 * Holds one invoice's export fields: date, amount including tax, number and the billed party's
 * identity, contact details and comment.
 */
using System;

namespace Jalvoto.Glam.Models.DTO
{
    public class FacturesExportDto
    {
        public DateTime? FactDate { get; set; }
        public string FactAdresse { get; set; }
        /// <summary>
        /// Nullable decimal, so a missing amount is null rather than zero.
        /// </summary>
        public decimal? FactMontantTTC { get; set; }
        public string FactNumero { get; set; }
        public string FactCivilite { get; set; }
        public string FactNom { get; set; }
        public string FactPrenom { get; set; }
        public string FactCommentaire { get; set; }
        public string FactRaisonSociale { get; set; }
        public string FactEmail { get; set; }
    }
}
