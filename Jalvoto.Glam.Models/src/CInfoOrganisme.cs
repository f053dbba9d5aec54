/*
 * Pairs an organisation's identifier with its name, which is limited to 500 characters.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Jalvoto.Glam.Models
{
    public class CInfoOrganisme
    {
        public virtual Guid OrganismeID { get; set; }

        /// <summary>
        /// Sta : 500
        /// </summary>
        [StringLength(500)]
        public string OrgaNom { get; set; }
    }
}
