/*
 * Records an order placed by a client Contact under an Organisme: number, dates, amounts excluding
 * tax, tax and including tax, status, remarks, payment details and audit fields.
 */
using Jalvoto.Glam.Models.Enums;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;


namespace Jalvoto.Glam.Models
{
    public class Commande
    {
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        [Key]
        public Guid CommandeID { get; set; }

        [ForeignKey("Organisme")]
        public Guid? OrganismeID { get; set; }

        /// <summary>
        /// Named "Client" to match the navigation property below, which is a Contact.
        /// </summary>
        [ForeignKey("Client")]
        public Guid? ClientID { get; set; }

        /// <summary>
        /// The client type sits on the order itself, next to the Client link.
        /// </summary>
        public eTypeClient? CommClientType { get; set; }

        [StringLength(10)]
        public string CommNumero { get; set; }

        public DateTime? CommDate { get; set; }
        /// <summary>
        /// The three amounts are separate stored values and are not computed from one another here.
        /// </summary>
        public double? CommMontantHT { get; set; }
        public double? CommMontantTVA { get; set; }
        public double? CommMontantTTC { get; set; }
        public eStatutCommande? CommStatut { get; set; }

        [StringLength(50)]
        public string CommRemarques { get; set; }
        public DateTime? CommDateMAJ { get; set; }

        [StringLength(50)]
        public string CommMAJUtilisateur { get; set; }
        public DateTime? CommDateCreation { get; set; }
        public DateTime? CommDateReception { get; set; }
        public DateTime? CommDateEcheance { get; set; }

        /// <summary>
        /// The payment flag, payment date and payment reference are three independent nullable
        /// columns.
        /// </summary>
        public bool? CommReglement { get; set; }
        public DateTime? CommReglementDate { get; set; }

        [StringLength(50)]
        public string CommReglementRef { get; set; }

        public virtual Organisme Organisme { get; set; }
        public virtual Contact Client { get; set; }
    }
}
