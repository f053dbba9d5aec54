/*
 * Holds one invoice line: product reference and label, unit price, quantity, tax rate, HT and TTC
 * amounts, and optional links to a product and a visit. A line may also carry an int
 * LignParenteID. Two extra properties are kept only in memory and are never stored.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Jalvoto.Glam.Models;

public class LigneFacture
{
    /// <summary>
    /// FactureID and LigneFactureID both carry [Key], so a line is identified by its invoice plus
    /// its own int number, not by a standalone Guid.
    /// </summary>
    [Key]
    public Guid FactureID { get; set; }
    [Key]
    public int LigneFactureID { get; set; }
    [ForeignKey("Produit")]
    public Guid? ProduitID { get; set; }
    [StringLength(20)]
    public string? LignReference { get; set; }
    [StringLength(250)]
    public string? LignLibelle { get; set; }
    public decimal? LignPUHT { get; set; }
    /// <summary>
    /// Quantity and the rate at 161 are double, while prices and amounts are decimal.
    /// </summary>
    public double? LignQte { get; set; }
    public decimal? LignTVA { get; set; }
    public decimal? LignMontantHT { get; set; }
    public decimal? LignMontantTTC { get; set; }
    public DateTime? LignDateMAJ { get; set; }
    public DateTime? LignDateCreation { get; set; }
    [ForeignKey("Visite")]
    public Guid? VisiteID { get; set; }
    public double? LignTauxTVA { get; set; }
    [StringLength(250)]
    public string? LignLibelleDetail { get; set; }
    public int? LignParenteID { get; set; }

    public virtual Facture? Facture { get; set; }
    public virtual Produit? Produit { get; set; }
    public virtual Visite? Visite { get; set; }

    /// <summary>
    /// ProduitNom and LigneID are [NotMapped]: they are never read from or written to the table and
    /// only travel with the object.
    /// </summary>
    [NotMapped]
    public string? ProduitNom { get; set; }
    [NotMapped]
    public int? LigneID { get; set; }
}
