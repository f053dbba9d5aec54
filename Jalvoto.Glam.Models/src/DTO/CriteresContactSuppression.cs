/*
 * Request carrying the ContactId of a contact to delete.
 */
using System;

namespace Jalvoto.Glam.Models.DTO
{
    public class CriteresContactSuppression
    {
        public Guid ContactId { get; set; }
    }
}
