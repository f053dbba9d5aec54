/*
 * Request carrying the VisiteId of a visite to delete.
 */
using System;

namespace Jalvoto.Glam.Models.DTO
{
    public class CriteresVisiteSuppression
    {
        public Guid VisiteId { get; set; }
    }
}
