/*
 * Invoice search filters: number and client text, invoice-date and visite-date ranges, a settled
 * flag, and IDs for the organisation, the visite's organisation and the client.
 */
using System;

namespace Jalvoto.Glam.Models.DTO
{
    public class CriteresFacture
    {
        public string CritereNumero { get; set; }
        public string CritereClient { get; set; }

        public DateTime? CritereFactureDu { get; set; }
        public DateTime? CritereFactureAu { get; set; }
        public bool? CritereFactureRegle { get; set; }
        public DateTime? CritereVisiteDu { get; set; }
        public DateTime? CritereVisiteAu { get; set; }

        public Guid? OrganismeID { get; set; }

        public Guid? OrganismeIDVisite { get; set; }

        public Guid? ClientId { get; set; }
    }
}
