/*
 * Sets one product's HT, TVA and TTC price inside a price grid. Both foreign keys are non-nullable
 * Guids, so every line must belong to a grid and name a product.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Jalvoto.Glam.Models;

public class LigneGrilleTarifaire
{
    [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
    [Key]
    public Guid LigneGrilleTarifaireID { get; set; }
    [ForeignKey("GrilleTarifaire")]
    public Guid GrilleTarifaireID { get; set; }
    [ForeignKey("Produit")]
    public Guid ProduitID { get; set; }
    public decimal? LignMontantHT { get; set; }
    public decimal? LignMontantTVA { get; set; }
    public decimal? LignMontantTTC { get; set; }
    /// <summary>
    /// The creation date is required, while the update and deletion dates stay null until used.
    /// </summary>
    public DateTime LignDateCreation { get; set; }
    public DateTime? LignDateMAJ { get; set; }
    public DateTime? LignDateSuppression { get; set; }
    [StringLength(50)]
    public string? LignMAJUtilisateur { get; set; }

    /// <summary>
    /// These navigations are declared non-nullable, matching the required Guid keys above.
    /// </summary>
    public virtual GrilleTarifaire GrilleTarifaire { get; set; }
    public virtual Produit Produit { get; set; }
}
