/*
 * Carries an active user's member name, email, last connection date, app version and site.
 */
using Jalvoto.Glam.Models.Enums;
using System;

namespace Jalvoto.Glam.Models.DTO.Utilisateur
{
    public class UtilsateurActifDto
    {
        public string Adherent { get; set; }
        public string UtilEmail { get; set; }
        /// <summary>
        /// Nullable date.
        /// </summary>
        public DateTime? UtilDateDerniereConnexion { get; set; }
        public string VersionApp { get; set; }
        public string Site { get; set; }
    }
}
