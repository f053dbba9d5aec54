/*
 * Pairs a tariff grid's identifier with its label.
 */
using System;

namespace Jalvoto.Glam.Models
{
    public class CInfoGrilleTarifaire
    {
        public Guid GrilleTarifaireID { get; set; }
        public string GriLibelle { get; set; }
    }
}
