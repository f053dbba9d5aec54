/*
 * Combines one visit's fields with its invoice's fields into a single export row.
 */
using Jalvoto.Glam.Models.Enums;
using System;

namespace Jalvoto.Glam.Models.DTO
{
    public class FacturesVisitesExportDto
    {
        //Visite
        public string FactCivilite { get; set; }
        public string FactNomProp { get; set; }
        public string FactAdresseProp { get; set; }
        public string FactAdresseMand { get; set; }
        public string FactVilleMeuble { get; set; }
        public string FactTechnitien { get; set; }
        public DateTime? FactDateVisite { get; set; }
        /// <summary>
        /// Not nullable, so an unset status holds the enum's zero value.
        /// </summary>
        public eStatutVisite FactStatus { get; set; }

        //Facture
        public string FactVisiteFacture { get; set; }
        public string FactNumero { get; set; }
        public DateTime? FactDateFacture { get; set; }
        /// <summary>
        /// Payment state is kept as a string, not a bool.
        /// </summary>
        public string FactPaye { get; set; }
        /// <summary>
        /// The invoice amounts are nullable decimals.
        /// </summary>
        public decimal? FactMontantHT { get; set; }
        public decimal? FactMontantTTC { get; set; }
        public decimal? FactMontantRegler { get; set; }
    }
}
