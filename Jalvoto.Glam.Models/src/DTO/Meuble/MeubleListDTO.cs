/*
 * A flat row for the Meuble list: id, name and address, owner and mandataire ids and names,
 * territory, current classification, requester nature, a provisional id and the extraction state.
 */
using System;

namespace Jalvoto.Glam.Models.DTO.Meuble
{
    // Gère la liste meubles avec jointure sur Contact - Colonnes nécessaires
    public class MeubleListDTO
    {
        public Guid MeubleID { get; set; }
        public Guid? ProprietaireID { get; set; }
        public string? DenominationCommerciale { get; set; }
        public string? Adresse { get; set; }
        public string? CodePostal { get; set; }
        public string? Commune { get; set; }
        public Guid? MandataireID { get; set; }
        public string? MandataireRaisonSociale { get; set; }
        public string? ProprietaireRaisonSociale { get; set; }
        public string? ProprietaireNom { get; set; }
        public string? ProprietairePrenom { get; set; }
        public Guid? TerritoireID { get; set; }
        public int? ClassementEnCours { get; set; }
        public int? NatureDemandeur { get; set; }
        public Guid? MeubleIDProvisoire { get; set; }
        public bool? MeubExtraction { get; set; }
        /// <summary>
        /// Unlike MeubExtraction, this flag cannot be null and defaults to false.
        /// </summary>
        public bool ExisteOffline { get; set; }
        public DateTime? MeubExtractionDate { get; set; }
        public Guid? MeubExtractionUtilisateurID { get; set; }
    }

}
