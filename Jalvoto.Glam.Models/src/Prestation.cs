/*
 * Entity holding four free-text lists for one optional Meuble (prestations, conforts, equipements
 * and services), plus creation and update audit fields.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Jalvoto.Glam.Models
{
    public class Prestation
    {
        [DatabaseGenerated(DatabaseGeneratedOption.Identity), Key]
        public System.Guid PrestationID { get; set; }
        /// <summary>
        /// Names the Meuble navigation below, and is nullable, so a row can exist without one.
        /// </summary>
        [ForeignKey("Meuble")]
        public Guid? MeubleID { get; set; }
        [StringLength(500)]
        public string PrestPrestations { get; set; }
        [StringLength(500)]
        public string PrestConforts { get; set; }
        [StringLength(500)]
        public string PrestEquipements { get; set; }
        /// <summary>
        /// This list is capped at 200 characters, whereas the other three allow 500.
        /// </summary>
        [StringLength(200)]
        public string PrestServices { get; set; }
        public Nullable<DateTime> PrestDateMAJ { get; set; }
        public Nullable<DateTime> PrestDateCreation { get; set; }
        [StringLength(50)]
        public string PrestMAJUtilisateur { get; set; }

        public virtual Meuble Meuble { get; set; }

    }
}
