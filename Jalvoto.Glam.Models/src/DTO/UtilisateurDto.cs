/*
 * Carries a user's ID, optional organism ID, last name and first name.
 */
using System;
using Jalvoto.Glam.Models.Enums;

namespace Jalvoto.Glam.Models.DTO
{
    
    public class UtilisateurDto
    {
        public Guid UtilisateurID { get; set; }
        public Guid? OrganismeID { get; set; }
        public string UtilNom { get; set; }
        public string UtilPrenom { get; set; }
    }
}
