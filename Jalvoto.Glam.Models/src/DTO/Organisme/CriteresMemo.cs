/*
 * Pairs an organisation id with a memo string.
 */
using System;

namespace Jalvoto.Glam.Models.DTO.Organisme
{
    public class CriteresMemo
    {
        public Guid OrganismeId { get; set; }
        public string Memo { get; set; }
    }

}
