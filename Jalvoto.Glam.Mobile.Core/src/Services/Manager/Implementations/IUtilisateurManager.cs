/*
 * Internal contract for user accounts: authentication returning an AuthResponseDto, password
 * crypting and checking, saving users, account emails, filtered listing and session storage.
 */
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.DTO;
using Jalvoto.Glam.Models.Enums;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Jalvoto.Glam.Mobile.Core.Services.Manager.Implementations
{
    internal interface IUtilisateurManager
    {
        /// <summary>
        /// organismeId is nullable, so authentication can be requested without one.
        /// </summary>
        Task<AuthResponseDto> Authentifier(string sEmail, string sMotDePasse, Guid? organismeId);
        string CryptPassword(string sMotDePasse);
        /// <summary>
        /// Takes both the plain and the crypted password and returns a bool, so it reports a match
        /// rather than producing text.
        /// </summary>
        bool DeCryptPassword(string sMotDePasse, string sMotDePasseCrypte);
        void Enregistrer(Utilisateur oUtilisateur);
        void EnvoyerActivationCompte(string email);
        void EnvoyerMotDePasse(string email);
        void GetContactCompleted();
        /// <summary>
        /// OrganismeID and critereProfil are nullable, so either filter may be omitted.
        /// </summary>
        List<Utilisateur> GetList(string critereNom, Guid? OrganismeID, eProfilUtilisateur? critereProfil);
        void SauvegarderNouveauMotDePasse(string sEmail, string sMotDePasse);
        void SauvegarderNouveauMotDePasseSuite(string sMotDePasse, Utilisateur util);
        void EnregistrerDonneesUtilisateurSession(Utilisateur oUser);
    }
}
