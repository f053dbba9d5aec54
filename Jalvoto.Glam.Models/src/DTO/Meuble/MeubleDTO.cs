using System;
using System.Collections.Generic;

namespace Jalvoto.Glam.Models.DTO.Meuble
{
    /// <summary>
    /// Lodging with its municipality, agent, owner and visits. The related objects may be null when
    /// they were not loaded.
    /// </summary>
    public class MeubleDTO
    {
        public string MeubAdresse2 { get; set; }
        public string MeubCodePostal { get; set; }
        public MeubleCommuneDTO? Commune { get; set; }
        public Guid MeubleID { get; set; }
        public MeubleMandataireDTO? Mandataire { get; set; }
        public MeubleProprietaireDTO? Proprietaire { get; set; }
        public IEnumerable<VisiteDTO>? Visite { get; set; }
    }
}
