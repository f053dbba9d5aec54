/*
 * Entity Framework entity holding a flat copy of a visit's dossier number, document date, address
 * lines and contact name. It is keyed by its own database-generated Guid, while VisiteID is a
 * plain Guid with no foreign-key attribute or navigation property.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Jalvoto.Glam.Models
{
    public class ClassTmp
    {
        [DatabaseGenerated(DatabaseGeneratedOption.Identity), Key] public System.Guid ClassTmpID { get; set; }
        public System.Guid VisiteID { get; set; } 
		[StringLength(20)]
		public string VisiNumeroDossier { get; set; } 
		public DateTime? VisiDateEmissionDoc { get; set; } 
		[StringLength(10)]
		public string MeubCodePostal { get; set; }
        [StringLength(80)]
		public string MeubAdresse1 { get; set; }
        [StringLength(80)]
		public string MeubAdresse2 { get; set; }
        [StringLength(80)]
		public string MeubAdresse3 { get; set; }
        [StringLength(100)]
		public string ContNom { get; set; }
        [StringLength(100)]
		public string ContPrenom { get; set; }
        public DateTime? DateCreation { get; set; }
        public DateTime? DateMaj { get; set; }
        /// <summary>
        /// Non-nullable, so a new instance starts as false until set.
        /// </summary>
        public bool Corrige { get; set; }
    }
}
