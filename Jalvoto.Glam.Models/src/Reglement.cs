/*
 * Entity for a labelled rule with an optional day count in ReglEcheanceNbJours. It is optionally
 * owned by an Organisme, referenced by a collection of Facture rows, and carries creation and
 * update audit fields.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Jalvoto.Glam.Models
{
        public class Reglement    
        {            

            public Reglement()
            {
                // Starts empty so Facture items can be attached to a new instance without a null
                // check.
                this.Facture = new HashSet<Facture>();
            }

            [DatabaseGenerated(DatabaseGeneratedOption.Identity), Key]
            public System.Guid ReglementID { get; set; }

            [ForeignKey("Organisme")]
            public Guid? OrganismeID { get; set; }
            [StringLength(250)]
            public string ReglLibelle { get; set; }
            /// <summary>
            /// Nullable, so a missing day count is stored as null rather than zero.
            /// </summary>
            public Nullable<int> ReglEcheanceNbJours { get; set; }
            public Nullable<System.DateTime> ReglDateMAJ { get; set; }
            [StringLength(50)]
            public string ReglMAJUtilisateur { get; set; }
            public Nullable<System.DateTime> ReglDateCreation { get; set; }      
          
            public virtual Organisme Organisme { get; set; }

            public virtual ICollection<Facture> Facture { get; set; }
        


    }
}
