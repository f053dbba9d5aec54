/*
 * Describes a named price grid with an optional benefit code. It has an active flag, a default
 * flag that may be null, and creation, update and deletion dates. Contacts assigned to the grid
 * and the grid's product price lines are exposed as collections.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Jalvoto.Glam.Models;

public class GrilleTarifaire
{
    [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
    [Key]
    public Guid GrilleTarifaireID { get; set; }
    [StringLength(500)]
    public string? GriLibelle { get; set; }
    [StringLength(30)]
    public string? GriCodeAvantage { get; set; }
    public bool GriEstActif { get; set; }
    public DateTime GriDateCreation { get; set; }
    public DateTime? GriDateMAJ { get; set; }
    /// <summary>
    /// A deletion date sits beside GriEstActif, so the grid tracks deletion as a date rather than
    /// by removing the row.
    /// </summary>
    public DateTime? GriDateSuppression { get; set; }
    [StringLength(50)]
    public string? GriMAJUtilisateur { get; set; }
    public bool? GriEstDefaut { get; set; }

    public virtual ICollection<Contact> Contact { get; set; }
    public virtual ICollection<LigneGrilleTarifaire> LigneGrilleTarifaire { get; set; }

    /// <summary>
    /// Both collections start as empty sets, so adding contacts or lines to a new grid needs no
    /// null check.
    /// </summary>
    public GrilleTarifaire()
    {
        Contact = new HashSet<Contact>();
        LigneGrilleTarifaire = new HashSet<LigneGrilleTarifaire>();
    }
}
