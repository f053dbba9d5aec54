/*
 * Identifies a contact to extract, with an optional UtilisateurID and an entiteSeule flag.
 */
using System;

namespace Jalvoto.Glam.Models.DTO
{
    public class CriteresContactExtraction
    {
        public Guid ContactId { get; set; }
        public Guid? UtilisateurID { get; set; }
        public bool entiteSeule { get; set; }
    }
}
