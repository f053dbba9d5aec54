/*
 * Request carrying the OrganismeId whose territoires are looked up.
 */
using System;

namespace Jalvoto.Glam.Models.DTO
{
    public class CriteresTerritoire
    {
        public Guid OrganismeId { get; set; }
    }
}
