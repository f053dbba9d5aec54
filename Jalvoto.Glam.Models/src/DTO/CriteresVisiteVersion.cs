/*
 * Pairs a meubleID with a visiteReferenceID for visite version lookups.
 */
using System;

namespace Jalvoto.Glam.Models.DTO
{
    public class CriteresVisiteVersion
    {
        public Guid meubleID { get; set; }

        public Guid visiteReferenceID { get; set; }
    }
}
