/*
 * Links a five-character postal code to a Commune. The ForeignKey attribute on the navigation
 * names CommuneID as its scalar key.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Jalvoto.Glam.Models
{
    public class CodePostal
    {
        [Key]
        [StringLength(5)]
        public string CodepostalID { get; set; }

        [ForeignKey("CommuneID")]
        public Commune Commune { get; set; }

        [Key]
        [StringLength(7)]
        public string CommuneID { get; set; }
    }
}
