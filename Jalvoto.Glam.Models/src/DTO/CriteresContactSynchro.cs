using System;

namespace Jalvoto.Glam.Models.DTO
{
    /// <summary>
    /// Criteres de synchronisation de contact entre une application mobile vers le serveur
    /// </summary>
    public class CriteresContactSynchro
    {
        /// <summary>
        /// Description du contact synchronise
        /// </summary>
        public Contact Contact { get; set; }
        /// <summary>
        /// Utilisateur ayant realise la synchronisation
        /// </summary>
        public Guid extractionUtisateurID { get; set; }
    }
}
