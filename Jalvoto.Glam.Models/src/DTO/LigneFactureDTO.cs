/*
 * Holds one invoice line: its IDs, reference, labels, unit price, quantity, tax and amounts, plus
 * an optional product and visit.
 */
using System;
using Jalvoto.Glam.Models.DTO;




namespace Jalvoto.Glam.Models.DTO
{
    public class LigneFactureDTO
    {

        public Guid FactureID { get; set; }

        /// <summary>
        /// An int key, whereas FactureID is a Guid.
        /// </summary>
        public int LigneFactureID { get; set; }

        public Guid? ProduitID { get; set; }

        public string LignReference { get; set; }

        public string LignLibelle { get; set; }

        public decimal? LignPUHT { get; set; }

        /// <summary>
        /// Quantity is a double, while the amounts are decimals.
        /// </summary>
        public double? LignQte { get; set; }

        public decimal? LignTVA { get; set; }

        public decimal? LignMontantHT { get; set; }

        public decimal? LignMontantTTC { get; set; }

        /// <summary>
        /// Nullable int, the same type as LigneFactureID.
        /// </summary>
        public int? LignParenteID { get; set; }
        /// <summary>
        /// The rate is a double, while LignTVA is a decimal.
        /// </summary>
        public double? LignTauxTVA { get; set; }
        public Guid? VisiteID { get; set; }
        public string ProduitNom { get; set; }
        public string LignLibelleDetail { get; set; }
    }

}
