/*
 * Request carrying the MeubleId whose visites are looked up.
 */
using System;

namespace Jalvoto.Glam.Models.DTO
{
    public class CriteresVisiteAvecMeuble
    {
        public Guid MeubleId { get; set; }
    }
}
