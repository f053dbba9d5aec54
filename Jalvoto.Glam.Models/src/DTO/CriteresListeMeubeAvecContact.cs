/*
 * Request carrying the ContactId whose meubles are to be listed.
 */
using System;

namespace Jalvoto.Glam.Models.DTO
{
    public class CriteresListeMeubeAvecContact
    {
        public Guid ContactId { get; set; }
    }
}
