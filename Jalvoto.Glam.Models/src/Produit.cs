/*
 * Entity Framework entity for a priced item, optionally owned by an Organisme and classed by a
 * TypeProduit. It holds net, tax and gross amounts, a tax rate, accounting codes and audit dates,
 * and is referenced by LigneFacture and LigneGrilleTarifaire collections. Two unmapped booleans,
 * EstForfait and EstNonForfait, present the nullable ProdForfait flag as a pair of opposite
 * options.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Xml.Serialization;

namespace Jalvoto.Glam.Models
{
    public class Produit
    {
        public Produit()
        {
            // Both collections start empty, so a new product can be linked to lines before saving.
            this.LigneFacture = new HashSet<LigneFacture>();
            this.LigneGrilleTarifaire = new HashSet<LigneGrilleTarifaire>();
        }

        [DatabaseGenerated(DatabaseGeneratedOption.Identity), Key]
        public System.Guid ProduitID { get; set; }

        [ForeignKey("Organisme")]
        public Guid? OrganismeID { get; set; }

        [StringLength(20)]
        public string ProdReference { get; set; }

        [StringLength(250)]
        public string ProdLibelle { get; set; }

        [StringLength(250)]
        public string ProdLibellePluriel { get; set; }

        public bool? ProdActif { get; set; }
        /// <summary>
        /// The three amounts and the rate are stored independently, and nothing here computes one
        /// from another.
        /// </summary>
        public decimal? ProdMontantHT { get; set; }
        public decimal? ProdMontantTVA { get; set; }
        public decimal? ProdMontantTTC { get; set; }
        public double? ProdTxTVA { get; set; }

        [StringLength(50)]
        public string ProdComptaCompte { get; set; }

        public DateTime? ProdDateMAJ { get; set; }

        [StringLength(50)]
        public string ProdMAJUtilisateur { get; set; }
        public DateTime? ProdDateCreation { get; set; }

        [StringLength(50)]
        public string ProduitComptaCompteAnalytique { get; set; } 

        public bool ProdEstProduitInternet { get; set; } 

        [ForeignKey("TypeProduit")]
        public Guid? TypeProduitID { get; set; }            

        public int? ProdNombreClassements { get; set; }

        public bool? ProdForfait { get; set; }

        /// <summary>
        /// A nullable deletion timestamp, held apart from the ProdActif flag.
        /// </summary>
        public DateTime? ProdDateSuppression { get; set; }

        public virtual Organisme Organisme { get; set; }

        public virtual TypeProduit TypeProduit { get; set; }

        public virtual ICollection<LigneFacture> LigneFacture { get; set; }

        public virtual ICollection<LigneGrilleTarifaire> LigneGrilleTarifaire { get; set; }

        /// <summary>
        /// Reads a null ProdForfait as false. Setting true stores true, but setting false does
        /// nothing, so a null ProdForfait stays null.
        /// </summary>
        [NotMapped]
        public bool EstForfait { get => ProdForfait.GetValueOrDefault(); set { if (value == true) ProdForfait = true; } }
        /// <summary>
        /// Mirror of EstForfait: it reads true when ProdForfait is false or null. Example: with
        /// ProdForfait null, EstForfait is false and EstNonForfait is true. Setting EstNonForfait
        /// to true stores false, after which both getters read the same as before, and assigning
        /// false to either wrapper leaves ProdForfait unchanged.
        /// </summary>
        [NotMapped]
        public bool EstNonForfait { get => !EstForfait; set { if (value == true) ProdForfait = false; } }
    }
}
