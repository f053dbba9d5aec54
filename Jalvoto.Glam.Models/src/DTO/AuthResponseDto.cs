using Jalvoto.Glam.Models.Enums;

namespace Jalvoto.Glam.Models.DTO
{
    /// <summary>
    /// Login result sent back to the client, with token, roles and profile.
    /// </summary>
    public class AuthResponseDto
    {
        /// <summary>
        /// Id de l'utilisateur.
        /// </summary>
        public Guid UtilisateurID { get; set; }

        /// <summary>
        /// Id de l'organisme de l'utilisateur.
        /// </summary>
        public Guid? OrganismeID { get; set; }

        /// <summary>
        /// Nom de l'organisme de l'utilisateur.
        /// </summary>
        public string OrganismeNom { get; set; }

        /// <summary>
        /// Email.
        /// </summary>
        public string Email { get; set; }

        /// <summary>
        /// Nom.
        /// </summary>
        public string Nom { get; set; }

        /// <summary>
        /// Prenom.
        /// </summary>
        public string Prenom { get; set; }

        /// <summary>
        /// [WebAPI] JsonWebToken.
        /// </summary>
        public string Token { get; set; }

        /// <summary>
        /// [WebAPI] Code http de la reponse. 200 = OK. 400 = KO.
        /// </summary>
        public int StatusCode { get; set; }

        /// <summary>
        /// [WebAPI] Enum des droits de l'utilisateur.
        /// </summary>
        public int Roles { get; set; }

        /// <summary>
        /// [WebAPI] Message d'erreur si il y a une erreur d'authentification.
        /// </summary>
        public string ErrorMessage { get; set; }

        /// <summary>
        /// [WebAPI] Resultat de l'authentification. Vrai si le StatusCode = 200.
        /// </summary>
        public bool IsAuthenticated
        {
            get
            {
                // Only an exact 200 counts as authenticated; every other code, including other 2xx
                // codes, does not.
                return (StatusCode == 200);
            }
        }

        /// <summary>
        /// Version de l'App Mobile.
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        /// Profil de l'utilisateur.
        /// </summary>
        public eProfilUtilisateur? Profil { get; set; }

        /// <summary>
        /// Indique si mode Starter => une organisme, un seul utilisateur.
        /// </summary>
        public bool ModeStarter { get; set; }

        /// <summary>
        /// Indique si l'utilisateur doit changer son mot de passe.
        /// </summary>
        public bool IsChangePassword { get; set; }
    }
}
