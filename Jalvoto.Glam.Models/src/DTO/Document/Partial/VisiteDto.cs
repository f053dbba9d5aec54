/*
 * An internal set of visit figures kept as preformatted strings. It holds the visit, sending and
 * issue dates; the total, minimum, reached and to-compensate counts for mandatory points; the
 * Carte point counts; whether each threshold is met; the percentage; the organisation's opinion;
 * and the visit summary.
 */
namespace Jalvoto.Glam.Models.DTO.Document.Partial
{
    internal class VisiteDto
    {
        public string DateVisiteInspection { get; set; }
        public string DateEnvoi { get; set; }
        public string DateEmissionDocument { get; set; }
        public string NbTotalPointsObligatoires { get; set; }
        public string NbMinimalPointsObligatoires { get; set; }
        public string NbPointsObligatoiresAtteints { get; set; }
        public string RespectDuSeuilPointsObligatoires { get; set; }
        public string NbPointsObligatoiresACompenser { get; set; }
        public string NbTotalPointsCarteDisponibles { get; set; }
        public string NbPointsCarteARespecter { get; set; }
        public string NbPointsCarteAAtteindre { get; set; }
        public string NbPointsCarteAtteints { get; set; }
        public string RespectDuSeuilNbPointsCarte { get; set; }
        public string PourcentagePoints { get; set; }
        public string AvisOrganisme { get; set; }
        public string SyntheseVisite { get; set; }
    }
}
