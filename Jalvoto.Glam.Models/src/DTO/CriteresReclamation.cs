/*
 * Reclamation search filters: CritereNom and CritereRaisonSociale text, an eTypeReclamation, a
 * date range, a CritereRepondu flag and an OrganismeID.
 */
using Jalvoto.Glam.Models.Enums;
using System;

namespace Jalvoto.Glam.Models.DTO
{
    public class CriteresReclamation
    {
        public string CritereNom { get; set; }
        public string CritereRaisonSociale { get; set; }
        public eTypeReclamation? CritereType { get; set; }
        public DateTime? CritereDateDu { get; set; }
        public DateTime? CritereDateAu { get; set; }
        public bool? CritereRepondu { get; set; }

        public Guid? OrganismeID { get; set; }
    }
}
