/*
 * Request carrying the ProduitId of a product to delete.
 */
using System;

namespace Jalvoto.Glam.Models.DTO
{
    public class CriteresProduitSuppression
    {
        public Guid ProduitId { get; set; }
    }
}
