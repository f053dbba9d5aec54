/*
 * Entity Framework entity for one TariMontant amount that ties together an optional Periode,
 * Meuble and Thesaurus entry, each through a nullable key named in a ForeignKey attribute. It
 * forms the many side of Periode.Tarif.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Jalvoto.Glam.Models
{
        public class Tarif    
        {
            [DatabaseGenerated(DatabaseGeneratedOption.Identity), Key]
            public System.Guid TarifID { get; set; }

            [ForeignKey("Periode")]
            public Guid? PeriodeID { get; set; }

            [ForeignKey("Meuble")]
            public Guid? MeubleID { get; set; }

            /// <summary>
            /// An int, matching Thesaurus.ThesaurusID, unlike the two Guid keys above.
            /// </summary>
            [ForeignKey("Thesaurus")]
            public int? ThesaurusID { get; set; }

            /// <summary>
            /// Stored as a double, whereas Produit amounts use decimal.
            /// </summary>
            public Nullable<double> TariMontant { get; set; }
            public Nullable<System.DateTime> TariDateMAJ { get; set; }
            [StringLength (50)]
            public string TariMAJUtilisateur { get; set; }
            public Nullable<System.DateTime> TariDateCreation { get; set; }         
          
            public virtual Thesaurus Thesaurus { get; set; }

            public virtual Meuble Meuble { get; set; }
            public virtual Periode Periode { get; set; }
        


    }
}
