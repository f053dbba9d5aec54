/*
 * Records an amount matched between one invoice and one payment. Both foreign keys are optional
 * Guids backing the Facture and Paiement navigations, and Montant may also be null.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Jalvoto.Glam.Models;

public class Lettrage
{
    [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
    [Key]
    public Guid LettrageID { get; set; }
    [ForeignKey("Facture")]
    public Guid? FactureID { get; set; }
    [ForeignKey("Paiement")]
    public Guid? PaiementID { get; set; }
    public decimal? Montant { get; set; }

    public virtual Facture? Facture { get; set; }
    public virtual Paiement? Paiement { get; set; }
}
