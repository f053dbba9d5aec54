/*
 * Entity Framework entity that tracks a Reclamation record from its reception date through its
 * acknowledgement and response dates, along with the handling party, client satisfaction, comments
 * and audit fields. Nullable foreign keys optionally link it to a Meuble and to a client Contact.
 * The client type and the record type are nullable enums.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Xml.Serialization;
using Jalvoto.Glam.Models.Enums;

namespace Jalvoto.Glam.Models
{
    public class Reclamation
    {
        [DatabaseGenerated(DatabaseGeneratedOption.Identity), Key]
        public System.Guid ReclamationID { get; set; }

        [ForeignKey("Meuble")]
        public Guid? MeubleID { get; set; }
        public eTypeClient? ReclClientType { get; set; }

        [ForeignKey("Client")]
        public Guid? ClientID { get; set; }
        /// <summary>
        /// The three dates are independent nullable values, and nothing here requires reception to
        /// come before acknowledgement or acknowledgement before response.
        /// </summary>
        public DateTime? ReclDateReception { get; set; }
        public DateTime? ReclDateAccuse { get; set; }
        public DateTime? ReclDateReponse { get; set; }

        [StringLength(250)]
        public string ReclNature { get; set; }

        [StringLength(50)]
        public string ReclReponsePrisEnCharge { get; set; }

        [StringLength(500)]
        public string ReclReponseNature { get; set; }

        /// <summary>
        /// Null means no answer was recorded, which is distinct from false.
        /// </summary>
        public bool? ReclSatisfactionClient { get; set; }

        [StringLength(500)]
        public string ReclSatisfactionCommentaires { get; set; }

        [StringLength(500)]
        public string ReclCommentaires { get; set; }
        public eReclamationType? ReclType { get; set; }
        /// <summary>
        /// A free-text client name stored beside ClientID, so a row can name a client without a
        /// linked Contact.
        /// </summary>
        [StringLength(150)]
        public string ReclNomClient { get; set; }
        public DateTime? ReclDateCreation { get; set; }
        public DateTime? ReclDateMAJ { get; set; }

        [StringLength(50)]
        public string ReclMAJUtilisateur { get; set; }
        public virtual Contact Client { get; set; }
        public virtual Meuble Meuble { get; set; }
    }
}
