/*
 * Pairs a territory's identifier and name with its owning organisation's identifier.
 */
using System;

namespace Jalvoto.Glam.Models
{
    public class CInfoTerritoire
    {
        public Guid ID { get; set; }
        public string Nom { get; set; }
        public Guid OrganismeId { get; set; }

    }
}
