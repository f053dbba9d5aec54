/*
 * Carries an invoice for editing or saving: header data, the client Contact, the billing address,
 * HT, TVA, TTC and discount amounts, payment and export state, and its lines in LigneFactureDTOs.
 */
using System;
using System.Collections.Generic;

namespace Jalvoto.Glam.Models.DTO
{
    public class FactureDTO
    {
        public Guid FactureID { get; set; }
        /// <summary>
        /// Most fields here are nullable, so an unset value stays null rather than becoming zero or
        /// false.
        /// </summary>
        public Contact Contact { get; set; }
        public DateTime? FactDate { get; set; }
        public bool? FactAvoir { get; set; }
        public string FactAdresse1 { get; set; }
        public string FactAdresse2 { get; set; }
        public string FactAdresse3 { get; set; }
        public string FactCodePostal { get; set; }
        public bool? FactRegle { get; set; }
        public decimal? FactMontantTTC { get; set; }
        public Guid? ModePaiementID { get; set; }
        public string FactNumero { get; set; }
        public DateTime? FactDateMAJ { get; set; }
        public Guid? OrganismeID { get; set; }
        public decimal? FactMontantRemise { get; set; }
        public Guid? ClientID { get; set; }
        public DateTime? FactDateEcheance { get; set; }
        public bool? FactExporte { get; set; }
        public string FactCommentaires { get; set; }
        public decimal? FactMontantTVA { get; set; }
        public DateTime? FactReglementDate { get; set; }
        public string FactReglementRef { get; set; }
        public Guid? ReglementID { get; set; }
        public decimal? FactMontantHT { get; set; }
        public List<LigneFactureDTO> LigneFactureDTOs { get; set; }
        /// <summary>
        /// FactTxTVA1 is a double while the amounts are decimal, so arithmetic that mixes them
        /// needs an explicit conversion.
        /// </summary>
        public double? FactTxTVA1 { get; set; }
        public string MeubMAJUtilisateur { get; set; }
        public bool GenererNumeroFacture { get; set; }
    }
}
