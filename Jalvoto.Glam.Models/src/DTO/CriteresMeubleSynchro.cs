using System;

namespace Jalvoto.Glam.Models.DTO
{
    /// <summary>
    /// Criteres de synchronisation de meuble entre une application mobile vers le serveur
    /// </summary>
    public class CriteresMeubleSynchro
    {
        /// <summary>
        /// Description du meuble synchronise
        /// </summary>
        public Models.Meuble Meuble { get; set; }

        /// <summary>
        /// Utilisateur
        /// </summary>
        public Guid extractionUtisateurID { get; set; }
    }
}
