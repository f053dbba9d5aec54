/*
 * Entity Framework entity for a labelled start and end date with an active flag and audit fields.
 * It owns the Tarif rows that point back to it through Tarif.PeriodeID.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Jalvoto.Glam.Models
{
    public class Periode
    {

        public Periode()
        {
            // The empty set lets a new period take Tarif items before anything is saved.
            this.Tarif = new HashSet<Tarif>();
        }

        [DatabaseGenerated(DatabaseGeneratedOption.Identity), Key]
        public System.Guid PeriodeID { get; set; }
        [StringLength (50)]
        public string PeriLibelleFr { get; set; }
        public Nullable<System.DateTime> PeriDateDate { get; set; }
        public Nullable<System.DateTime> PeriDateFin { get; set; }
        /// <summary>
        /// Nullable, so an unset period is recorded as neither active nor inactive.
        /// </summary>
        public Nullable<bool> PeriActive { get; set; }
        public Nullable<System.DateTime> PeriDateMAJ { get; set; }
        [StringLength(50)]
        public string PeriMAJUtilisateur { get; set; }
        public Nullable<System.DateTime> PeriDateCreation { get; set; }
        public virtual ICollection<Tarif> Tarif { get; set; }
    
    }
}
