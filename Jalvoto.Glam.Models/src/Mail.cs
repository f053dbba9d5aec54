/*
 * Stores an email record: sender and display name, recipients, copy and blind-copy lists, subject,
 * body, description, keywords and an int type. The copy lists allow 2000 characters, four times
 * the 500 of the other text fields.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Jalvoto.Glam.Models;

public class Mail
{
    [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
    [Key]
    public Guid MailId { get; set; }
    [StringLength(500)]
    public string? MailFrom { get; set; }
    [StringLength(500)]
    public string? MailTo { get; set; }
    [StringLength(2000)]
    public string? MailCc { get; set; }
    [StringLength(2000)]
    public string? MailCci { get; set; }
    [StringLength(500)]
    public string? MailSujet { get; set; }
    /// <summary>
    /// MailCorps carries no [StringLength], so the annotations put no length limit on the body.
    /// </summary>
    public string? MailCorps { get; set; }
    [StringLength(500)]
    public string? MailDescription { get; set; }
    [StringLength(500)]
    public string? MailFromName { get; set; }
    [StringLength(500)]
    public string? MailMotsClefs { get; set; }
    public int? MailType { get; set; }
    public DateTime? DateCreation { get; set; }
    /// <summary>
    /// MAJUtilisateur is typed DateTime while UtilisateurMAJ holds a string of up to 50 characters.
    /// </summary>
    public DateTime? MAJUtilisateur { get; set; }
    [StringLength(50)]
    public string? UtilisateurMAJ { get; set; }
}
