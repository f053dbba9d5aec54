using System;

namespace Jalvoto.Glam.Models.DTO
{
    /// <summary>
    /// Credentials and app version sent at login.
    /// </summary>
    public class LoginDTO
    {
        /// <summary>
        /// Id utilisateur
        /// </summary>
        public Guid UtilisateurId { get; set; }

        /// <summary>
        /// Email
        /// </summary>
        public string Email { get; set; }

        /// <summary>
        /// Mot de passe
        /// </summary>
        public string MotDePasse { get; set; }

        /// <summary>
        /// Version de l'application mobile
        /// </summary>
        public string VersionApp { get; set; }
    }
}
