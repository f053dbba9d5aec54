/*
 * Lookup entity keyed by an int ThesaurusID that holds a code, a label, a list name, two nullable
 * flags and a type. Tarif references it through ThesaurusID.
 */
using System.ComponentModel.DataAnnotations;
using System.Xml.Serialization;

namespace Jalvoto.Glam.Models
{
    public class Thesaurus
    {
        [Key]
        public int ThesaurusID { get; set; }

        [StringLength(20)]
        public string ThesCode { get; set; }

        [StringLength(100)]
        public string ThesLibelle { get; set; }

        [StringLength(50)]
        public string ThesBT { get; set; }

        [StringLength(50)]
        public string ThesListe { get; set; }
        public bool? ThesNorme { get; set; }
        public bool? ThesVisible { get; set; }
        public int? ThesType { get; set; }

        /// <summary>
        /// A 64-bit value stored separately from the int key.
        /// </summary>
        public long? ThesCle { get; set; }
    }

}
