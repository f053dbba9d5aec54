/*
 * Records one media item for a furnished rental: a type of up to 10 characters, a URL of up to
 * 100, and a display order, all optional. The item is linked through a nullable MeubleID.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Jalvoto.Glam.Models;

public class Multimedia
{
    [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
    [Key]
    public Guid MultimediaID { get; set; }
    [ForeignKey("Meuble")]
    public Guid? MeubleID { get; set; }
    /// <summary>
    /// MultOrdre is nullable, so items without an order have no defined position among their
    /// siblings.
    /// </summary>
    public int? MultOrdre { get; set; }
    [StringLength(10)]
    public string? MultType { get; set; }
    [StringLength(100)]
    public string? MultURL { get; set; }
    public DateTime? MultDateMAJ { get; set; }
    [StringLength(50)]
    public string? MultMAJUtilisateur { get; set; }
    public DateTime? MultDateCreation { get; set; }

    public virtual Meuble? Meuble { get; set; }
    /// <summary>
    /// EstSupprime is [NotMapped], so marking an item deleted here changes nothing in the table by
    /// itself.
    /// </summary>
    [NotMapped]
    public bool EstSupprime { get; set; }
}
