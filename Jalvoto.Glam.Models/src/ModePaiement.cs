/*
 * Names a payment mode that may belong to an organisme, with update and creation tracking fields.
 * Invoices that use it are exposed as a collection.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Jalvoto.Glam.Models;

public class ModePaiement
{
    [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
    [Key]
    public Guid ModePaiementID { get; set; }
    [StringLength(150)]
    public string? ModePaieLibelle { get; set; }
    public DateTime? ModePaieDateMAJ { get; set; }
    [StringLength(50)]
    public string? ModePaieMAJUtilisateur { get; set; }
    public DateTime? ModePaieDateCreation { get; set; }
    [ForeignKey("Organisme")]
    public Guid? OrganismeID { get; set; }

    public virtual Organisme? Organisme { get; set; }
    public virtual ICollection<Facture> Facture { get; set; }

    /// <summary>
    /// The invoice collection starts as an empty set, so a new payment mode can take invoices
    /// without a null check.
    /// </summary>
    public ModePaiement()
    {
        Facture = new HashSet<Facture>();
    }
}
