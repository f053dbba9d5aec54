/*
 * Describes one invoice as a persisted record. Its key is a Guid that the database creates.
 * Optional Guid links point to an organisme, a client contact, a reglement and a payment mode. It
 * also carries billing address fields, HT, TVA and TTC amounts with three separate rate fields,
 * and flags for credit note, settled and exported. Lines, lettrage entries and visits hang off the
 * invoice as collections. The constructor sets each of these to an empty set, so new invoices can
 * take children before anything is loaded.
 */
using Jalvoto.Glam.Models.Enums;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Jalvoto.Glam.Models;

public class Facture
{
    /// <summary>
    /// DatabaseGeneratedOption.Identity tells the mapping that the database supplies the key on
    /// insert, so callers leave it unset on new invoices.
    /// </summary>
    [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
    [Key]
    public Guid FactureID { get; set; }
    /// <summary>
    /// Each [ForeignKey] names the navigation property declared further down that this nullable
    /// Guid backs; a null value means the invoice has no such link.
    /// </summary>
    [ForeignKey("Organisme")]
    public Guid? OrganismeID { get; set; }
    [ForeignKey("Client")]
    public Guid? ClientID { get; set; }
    public eTypeFactClient? FactClientType { get; set; }
    public bool? FactAvoir { get; set; }
    [StringLength(50)]
    public string? FactNumero { get; set; }
    public DateTime? FactDate { get; set; }
    [StringLength(80)]
    public string? FactAdresse1 { get; set; }
    [StringLength(80)]
    public string? FactAdresse2 { get; set; }
    [StringLength(80)]
    public string? FactAdresse3 { get; set; }
    [StringLength(10)]
    public string? FactCodePostal { get; set; }
    [StringLength(5)]
    public string? CommuneID { get; set; }
    [StringLength(100)]
    public string? FactCommune { get; set; }
    [StringLength(2)]
    public string? FactPaysID { get; set; }
    /// <summary>
    /// Amounts are decimal while the three rate fields below are double, and the class itself does
    /// not check that HT plus TVA equals TTC.
    /// </summary>
    public decimal? FactMontantHT { get; set; }
    public decimal? FactMontantTVA { get; set; }
    public double? FactTxTVA1 { get; set; }
    public double? FactTxTVA2 { get; set; }
    public double? FactTxTVA3 { get; set; }
    public decimal? FactMontantTTC { get; set; }
    [StringLength(500)]
    public string? FactCommentaires { get; set; }
    public bool? FactRegle { get; set; }
    public bool? FactExporte { get; set; }
    public DateTime? FactCreationDate { get; set; }
    public DateTime? FactDateEdition { get; set; }
    public decimal? FactMontantRemise { get; set; }
    public DateTime? FactDateEcheance { get; set; }
    [StringLength(250)]
    public string? FactConditionsReglement { get; set; }
    public DateTime? FactDateMAJ { get; set; }
    [StringLength(50)]
    public string? FactMAJUtilisateur { get; set; }
    public DateTime? FactDateCreation { get; set; }
    [ForeignKey("Reglement")]
    public Guid? ReglementID { get; set; }
    [ForeignKey("ModePaiement")]
    public Guid? ModePaiementID { get; set; }
    public DateTime? FactReglementDate { get; set; }
    [StringLength(50)]
    public string? FactReglementRef { get; set; }
    /// <summary>
    /// EstInternet is the only non-nullable bool on the invoice, so a newly built instance starts
    /// at false rather than null.
    /// </summary>
    public bool EstInternet { get; set; }

    public virtual Contact? Client { get; set; }
    public virtual Organisme? Organisme { get; set; }
    public virtual ModePaiement? ModePaiement { get; set; }
    public virtual Reglement? Reglement { get; set; }
    public virtual ICollection<Lettrage> Lettrage { get; set; }
    public virtual ICollection<LigneFacture> LigneFacture { get; set; }
    public virtual ICollection<Visite> Visite { get; set; }

    /// <summary>
    /// Filling the three collections here means code can call Add on them at once, without a null
    /// check.
    /// </summary>
    public Facture()
    {
        Lettrage = new HashSet<Lettrage>();
        LigneFacture = new HashSet<LigneFacture>();
        Visite = new HashSet<Visite>();
    }
}
