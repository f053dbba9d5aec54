/*
 * Product filters: label text, optional active and internet flags, and an organisation ID.
 */
using Jalvoto.Glam.Models.Enums;
using System;

namespace Jalvoto.Glam.Models.DTO
{
    public class CriteresProduit
    {
        public string CritereLibelle { get; set; }
        public bool? CritereActif { get; set; }
        public bool? CritereInternet { get; set; }

        public Guid? OrganismeID { get; set; }
    }
}
