/*
 * Pairs a ProprietaireID with a MandataireID as criteria for looking up visites.
 */
using System;

namespace Jalvoto.Glam.Models.DTO
{
    public class CritereVisiteProprietaireMandataire
    {
        public Guid ProprietaireID { get; set; }
        public Guid MandataireID { get; set; }

    }
}
