/*
 * Lookup entity keyed by an int TitreID that carries a label and a thesaurus code, with a Contact
 * collection the constructor creates empty.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Xml.Serialization;

namespace Jalvoto.Glam.Models
{
    public class Titre
    {
        public Titre()
        {
            this.Contact = new HashSet<Contact>();
        }
        [Key]
        public int TitreID { get; set; }
        [StringLength(50)]
        public string TitrLibelle { get; set; }
        [StringLength(20)]
        public string TitrThesaurusCode { get; set; }
        public Nullable<System.DateTime> TitrDateMAJ { get; set; }
        public Nullable<System.DateTime> TitrDateCreation { get; set; }

        /// <summary>
        /// XmlIgnore makes XmlSerializer skip this collection whenever it writes or reads a Titre.
        /// </summary>
        [XmlIgnore]
        public virtual ICollection<Contact> Contact { get; set; }
    }
}
