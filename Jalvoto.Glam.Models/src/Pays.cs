/*
 * Lookup entity keyed by a two-character string PaysID, with a label of up to 50 characters.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Xml.Serialization;

namespace Jalvoto.Glam.Models
{
    public class Pays
    {
        [Key, StringLength(2)]
        public string PaysID { get; set; }
        [StringLength(50)]
        public string PaysLibelle { get; set; }
    }
}
