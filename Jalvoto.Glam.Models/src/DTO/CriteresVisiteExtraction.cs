/*
 * Pairs a VisiteId with the UtilisateurID that extracts it.
 */
using System;

namespace Jalvoto.Glam.Models.DTO
{
    public class CriteresVisiteExtraction
    {
        public Guid VisiteId { get; set; }
        public Guid UtilisateurID { get; set; }
    }
}
