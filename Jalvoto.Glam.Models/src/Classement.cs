/*
 * Stores a classification record for a Meuble: its type, value, date, number, an abrogated flag
 * and an optional thesaurus entry. It also carries one unmapped identifier for in-memory use.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;


namespace Jalvoto.Glam.Models
{
    public class Classement
    {
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        [Key]
        public Guid ClassementID { get; set; }

        public Guid? MeubleID { get; set; }

        /// <summary>
        /// Here the ForeignKey attribute sits on the navigation and names the scalar MeubleID, the
        /// reverse of how ThesaurusID is linked below.
        /// </summary>
        [ForeignKey("MeubleID")]
        public Meuble Meuble { get; set; }

        public int? ClassType { get; set; }

        [StringLength(50)]
        public string ClassValeur { get; set; }

        /// <summary>
        /// Thesaurus is tied to ThesaurusID through the attribute, which names the navigation below.
        /// </summary>
        [ForeignKey("Thesaurus")]
        public int? ThesaurusID { get; set; }

        public Thesaurus Thesaurus { get; set; }

        public DateTime? ClassDate { get; set; }

        [StringLength(20)]
        public string ClassNumero { get; set; }

        /// <summary>
        /// Non-nullable, so it defaults to false when not set.
        /// </summary>
        public bool ClassAbroge { get; set; }

        /// <summary>
        /// NotMapped keeps this identifier out of the database, so it exists only on the in-memory
        /// object.
        /// </summary>
        [NotMapped]
        public Guid MeubleIDProvisoire { get; set; }
    }
}
