/*
 * Entity for a stored report definition with a label, a data type and output format as nullable
 * enums, and an optional URL access flag with its access code. It also holds criteria text of up
 * to 4000 characters, a document template name and audit fields.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Xml.Serialization;
using Jalvoto.Glam.Models.Enums;

namespace Jalvoto.Glam.Models
{
    public class Rapport
    {
        [DatabaseGenerated(DatabaseGeneratedOption.Identity), Key]
        public Guid RapportID { get; set; }

        [StringLength(150)]
        public string RappLibelle { get; set; }

        /// <summary>
        /// Nullable, so an unset type is stored as null rather than as the enum's zero value.
        /// </summary>
        public eRapportTypeDonnees? RappTypeDonnees { get; set; }

        public bool? RappAccesURL { get; set; }

        [StringLength(50)]
        public string RappCodeAcces { get; set; }

        [StringLength(4000)]
        public string RappCriteres { get; set; }

        public eRapportFormatSortie? RappFormatSortie { get; set; }

        [StringLength(50)]
        public string RappModeleDoc { get; set; }

        public DateTime? RappMAJDate { get; set; }

        [StringLength(50)]
        public string RappMAJUtilisateur { get; set; }

        public DateTime? RappDateCreation { get; set; }
    }
}
