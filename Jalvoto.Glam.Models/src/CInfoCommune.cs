/*
 * Holds a commune's five-character key, its name and a five-character postal code, as a flat
 * lookup record.
 */
using System.ComponentModel.DataAnnotations;

namespace Jalvoto.Glam.Models
{
    public class CInfoCommune
    {
        [Key]
        [StringLength(5)]
        public string ID { get; set; }

        [StringLength(50)]
        public string Nom { get; set; }


        [StringLength(5)]
        public string CodePostal { get; set; }
    }
}
