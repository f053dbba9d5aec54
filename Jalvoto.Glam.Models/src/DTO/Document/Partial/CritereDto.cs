/*
 * Carries one scored grid criterion: its number and label, current and category-initial status,
 * points available and obtained, validity text, surface and comments.
 */
using Jalvoto.Glam.Models.Enums;

namespace Jalvoto.Glam.Models.DTO.Document.Partial
{
    public class CritereDto
    {
        public string Numero { get; set; }
        public string Libelle { get; set; }
        public string Statut { get; set; }
        public eStatutCritere StatutValeur { get; set; }
        /// <summary>
        /// AttestationDto compares this with StatutValeur to list criteria whose status changed.
        /// </summary>
        public eStatutCritere StatutInitialDeLaCategorie { get; set; }
        public int NombrePoints { get; set; }
        public string EstValide { get; set; }
        public int PointsObtenus { get; set; }
        public string NoteMoyenneEP { get; set; }
        public string Surface { get; set; }
        public string Commentaires { get; set; }
        public int Id { get; set; }
    }
}
