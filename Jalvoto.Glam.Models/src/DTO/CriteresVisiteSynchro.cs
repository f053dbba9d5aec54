using System;

namespace Jalvoto.Glam.Models.DTO
{
    /// <summary>
    /// Criteres de synchronisation de visite entre une application mobile vers le serveur
    /// </summary>
    public class CriteresVisiteSynchro
    {
        /// <summary>
        /// Description de la visite synchronise
        /// </summary>
        public Visite Visite { get; set; }
        /// <summary>
        /// Utilistateur
        /// </summary>
        public Guid extractionUtisateurID { get; set; }
    }
}
