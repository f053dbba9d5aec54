/*
 * Describes a database access record for a Meuble, with an optional thesaurus entry, a distance
 * text, a French observation and audit dates. The ForeignKey attributes on the two ID properties
 * name the navigation properties at the end of the class, so each nullable ID is tied to its
 * navigation.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;


namespace Jalvoto.Glam.Models
{
    public class Acces
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public Guid AccesID { get; set; }

        [ForeignKey("Meuble")]
        public Guid? MeubleID { get; set; }

        /// <summary>
        /// Unlike MeubleID and ThesaurusID, this ID has no ForeignKey attribute and no navigation
        /// property.
        /// </summary>
        public int? AccesTypeID { get; set; }

        [ForeignKey("Thesaurus")]
        public int? ThesaurusID { get; set; }

        [StringLength(50)]
        public string? AcceDistance { get; set; }

        [StringLength(250)]
        public string? AcceObservationFr { get; set; }

        public DateTime? AcceDateMAJ { get; set; }

        [StringLength(50)]
        public string? AcceMAJUtilisateur { get; set; }

        public DateTime? AcceDateCreation { get; set; }

        public virtual Meuble? Meuble { get; set; }
        public virtual Thesaurus? Thesaurus { get; set; }
    }
}
