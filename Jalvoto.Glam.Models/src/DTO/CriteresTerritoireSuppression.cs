/*
 * Request carrying the TerritoireId of a territoire to delete.
 */
using System;

namespace Jalvoto.Glam.Models.DTO
{
    public class CriteresTerritoireSuppression
    {
        public Guid TerritoireId { get; set; }
    }
}
