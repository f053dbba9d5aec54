/*
 * Holds a thesaurus entry's label, optional numeric type, short code and a long identifier, with
 * length limits on the two strings.
 */
using System.ComponentModel.DataAnnotations;

namespace Jalvoto.Glam.Models
{
    public class CInfoThesaurus
    {
        /// <summary>
        /// Sta : 100
        /// </summary>
        [StringLength(100)]
        public string ThesLibelle { get; set; }

        public long? ThesType { get; set; }

        /// <summary>
        /// Sta : 20
        /// </summary>
        [StringLength(20)]
        public string ThesCode { get; set; }

        public virtual long ThesaurusID { get; set; }
    }
}
