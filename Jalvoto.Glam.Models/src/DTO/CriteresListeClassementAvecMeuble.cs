/*
 * Request carrying the MeubleID whose classements are to be listed.
 */
using System;

namespace Jalvoto.Glam.Models.DTO
{
    public class CriteresListeClassementAvecMeuble
    {
        public Guid MeubleID { get; set; }
    }
}
