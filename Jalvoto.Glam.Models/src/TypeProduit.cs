/*
 * An Entity Framework entity for a product type: its label, display label, description, sort
 * order, audit fields and the products that point to it.
 */
using Jalvoto.Glam.Models.Enums;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Jalvoto.Glam.Models
{
    public class TypeProduit
    {

        public TypeProduit()
        {
            // Starting with an empty set means a new TypeProduit can have products added before it
            // is saved, without a null check.
            this.Produit = new HashSet<Produit>();
        }
        /// <summary>
        /// The Guid key is generated by the database on insert, so a newly built instance keeps
        /// Guid.Empty until it is saved.
        /// </summary>
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        [Key()]
        public System.Guid TypeProduitID { get; set; }
        [StringLength(500)]
        public string TypeLibelle { get; set; }
        [StringLength(2000)]
        public string TypeDescription { get; set; }
        public int TypeOrdre { get; set; }
        public System.DateTime TypeDateCreation { get; set; }
        public Nullable<System.DateTime> TypeDateMAJ { get; set; }
        [StringLength(50)]
        public string TypeMAJUtilisateur { get; set; }
        [StringLength(500)]
        public string TypeLibelleAffiche { get; set; }
        /// <summary>
        /// Nullable: null is distinct from false here, unlike the non-nullable TypeOrdre, which
        /// defaults to 0.
        /// </summary>
        public Nullable<bool> TypeEstClassement { get; set; }

        public virtual ICollection<Produit> Produit { get; set; }
    }
}
