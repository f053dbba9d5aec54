/*
 * Talks to the server for login and for listing active users through the shared APIClient on
 * ApplicationViewModel.Instance. Login sends a LoginDTO to /api/auth/login and returns the
 * AuthResponseDto as received. The user list comes from a GET whose path ends with a
 * caller-supplied suffix. Saving session data is inherited from BaseUtilisateurManager and exposed
 * publicly here.
 */
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.DTO;
using Jalvoto.Glam.Models.DTO.Utilisateur;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Mobile.Core.Models;
using Jalvoto.Glam.Mobile.Core.Services.Interfaces;
using Jalvoto.Glam.Mobile.Core.Services.Manager.Implementations;
using Jalvoto.Glam.Mobile.Core.ViewModels;
using MvvmCross;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Jalvoto.Glam.Mobile.Core.Services.Manager
{
    class ApiUtilisateurManager : BaseUtilisateurManager, IUtilisateurManager
    {
        /// <summary>
        ///     Authentifier
        /// </summary>
        /// <param name="sEmail"></param>
        /// <param name="sMotDePasse"></param>
        /// <param name="organismeId"></param>

        public async Task<AuthResponseDto> Authentifier(string sEmail, string sMotDePasse, Guid? organismeId)
        {
            // The request carries the email, the password and the running app version read from
            // ApplicationViewModel.Instance.Version.
            var login = new LoginDTO
            {
                Email = sEmail,
                MotDePasse = sMotDePasse,
                VersionApp = ApplicationViewModel.Instance.Version
            };
            // The AuthResponseDto from the login endpoint is handed back to the caller unchanged.
            var res = await ApplicationViewModel.Instance.APIClient.PostAsync<LoginDTO, AuthResponseDto>("/api/auth/login", login);
            var status = res.StatusCode;
            return res;
        }


        /// <summary>
        /// ListUtilisateur
        /// </summary>

        public async Task<List<UtilsateurActifDto>> ListUtilisateur(string url)
        {
            // The url argument is appended verbatim, so it must include its own separator. For
            // example, passing "/abc" requests /api/Utilisateur/ListUtilisateur/abc.
            return await ApplicationViewModel.Instance.APIClient.GetAsync<List<UtilsateurActifDto>>("/api/Utilisateur" + "/ListUtilisateur" + url);
        }

        public string CryptPassword(string sMotDePasse)
        {
            throw new NotImplementedException();
        }

        public bool DeCryptPassword(string sMotDePasse, string sMotDePasseCrypte)
        {
            throw new NotImplementedException();
        }

        public void Enregistrer(Utilisateur oUtilisateur)
        {
            throw new NotImplementedException();
        }

        public void EnvoyerActivationCompte(string email)
        {
            throw new NotImplementedException();
        }

        public void EnvoyerMotDePasse(string email)
        {
            throw new NotImplementedException();
        }

        public void GetContactCompleted()
        {
            throw new NotImplementedException();
        }

        public List<Utilisateur> GetList(string critereNom, Guid? OrganismeID, eProfilUtilisateur? critereProfil)
        {
            throw new NotImplementedException();
        }

        public void SauvegarderNouveauMotDePasse(string sEmail, string sMotDePasse)
        {
            throw new NotImplementedException();
        }

        public void SauvegarderNouveauMotDePasseSuite(string sMotDePasse, Utilisateur util)
        {
            throw new NotImplementedException();
        }


        /// <summary>
		///     EnregistrerDonneesUtilisateurSession
		/// </summary>
		/// <param name="oUser"></param>
		public new void EnregistrerDonneesUtilisateurSession(Utilisateur oUser)
        {
            // The new modifier hides the protected base method behind a public one so that holders
            // of this manager can call it. All of the work stays in BaseUtilisateurManager.
            base.EnregistrerDonneesUtilisateurSession(oUser);
        }
    }
}
