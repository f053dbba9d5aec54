/*
 * Describes a commune: its five-character key, name, department code of up to three characters, an
 * optional region number and audit fields.
 */
using System;
using System.ComponentModel.DataAnnotations;


namespace Jalvoto.Glam.Models
{
    public class Commune
    {
        public DateTime? CommDateCreation { get; set; }
        public DateTime? CommDateMAJ { get; set; }

        [StringLength(3)]
        public string CommDept { get; set; }

        [StringLength(50)]
        public string CommMAJUtilisateur { get; set; }

        [StringLength(50)]
        public string CommNom { get; set; }

        [Key]
        [StringLength(5)]
        public string CommuneID { get; set; }

        /// <summary>
        /// A plain nullable number, with no ForeignKey attribute or navigation property.
        /// </summary>
        public int? RegionID { get; set; }
    }
}
