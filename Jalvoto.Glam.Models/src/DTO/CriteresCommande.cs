/*
 * Order search filters: number and client text, optional order-date and due-date ranges, an
 * eStatutCommande, a payment flag and an organisation ID; the nullable members can stay unset.
 */
using Jalvoto.Glam.Models.Enums;
using System;

namespace Jalvoto.Glam.Models.DTO
{
    public class CriteresCommande
    {
        public string CritereNumero { get; set; }
        public string CritereClient { get; set; }

        public DateTime? CritereCommandeDu { get; set; }
        public DateTime? CritereCommandeAu { get; set; }
        public DateTime? CritereEcheanceDu { get; set; }
        public DateTime? CritereEcheanceAu { get; set; }
        public eStatutCommande? CritereStatut { get; set; }
        public bool? CritereReglement { get; set; }

        public Guid? OrganismeID { get; set; }
    }
}
