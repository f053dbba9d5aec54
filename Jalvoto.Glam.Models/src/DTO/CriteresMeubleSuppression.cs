/*
 * Request carrying the MeubleId of a meuble to delete.
 */
using System;

namespace Jalvoto.Glam.Models.DTO
{
    public class CriteresMeubleSuppression
    {
        public Guid MeubleId { get; set; }
    }
}
