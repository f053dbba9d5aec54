/*
 * Entity for a labelled area with audit fields, an owning organisme id and a deletion timestamp.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Jalvoto.Glam.Models
{
        public class Territoire    
        {
            [DatabaseGenerated(DatabaseGeneratedOption.Identity), Key]
            public System.Guid TerritoireID { get; set; }
            [StringLength(100)]
            public string TerrLibelle { get; set; }          
            public Nullable<System.DateTime> TerriDateMAJ { get; set; }
            public Nullable<System.DateTime> TerriDateCreation { get; set; }
            [StringLength(50)]
            public string TerriMAJUtilisateur { get; set; }
            /// <summary>
            /// No ForeignKey attribute or navigation property accompanies this Guid.
            /// </summary>
            public Nullable<System.Guid> OrganismeId { get; set; }

		/// <summary>
		/// A nullable timestamp kept on the row in addition to the audit dates.
		/// </summary>
		public DateTime? TerriDateSuppression { get; set; }
	}
}
