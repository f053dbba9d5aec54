/*
 * Describes a period with an optional active flag, two optional dates, a French label of at most
 * 50 characters and an identifier.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Jalvoto.Glam.Models
{
    public class CInfoPeriode
    {
        public bool? PeriActive { get; set; }
        public DateTime? PeriDateFin { get; set; }
        public DateTime? PeriDateDate { get; set; }

        /// <summary>
        /// Sta : 50
        /// </summary>
        [StringLength(50)]
        public string PeriLibelleFr { get; set; }

        public virtual Guid PeriodeID { get; set; }

    }
}
