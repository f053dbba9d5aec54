/*
 * Entity Framework entity recording a PaieMontant amount and a PaieDate. Nullable foreign keys
 * optionally tie it to an Organisme and to a client Contact, and it holds any number of Lettrage
 * rows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Jalvoto.Glam.Models
{
    public class Paiement
    {
        public Paiement()
        {
            // Starts as an empty set so Lettrage items can be added without a null check.
            this.Lettrage = new HashSet<Lettrage>();
        }

        [DatabaseGenerated(DatabaseGeneratedOption.Identity), Key]
        public Guid PaiementID { get; set; }

        [ForeignKey("Organisme")]
        public Guid? OrganismeID { get; set; }
        [ForeignKey("Client")]
        public Guid? ClientID { get; set; }
        /// <summary>
        /// A bare nullable int with no ForeignKey attribute or navigation property.
        /// </summary>
        public int? ModePaiementID { get; set; }

        [StringLength(50)]
        public string PaieBanqueClient { get; set; }
        public decimal? PaieMontant { get; set; }
        public DateTime? PaieDate { get; set; }
        public virtual Organisme Organisme { get; set; }
        public virtual Contact Client { get; set; }
        public virtual ICollection<Lettrage> Lettrage { get; set; }
    }
}
