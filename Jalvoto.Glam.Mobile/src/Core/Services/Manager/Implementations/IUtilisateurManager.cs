/*
 * Declares an internal contract around Utilisateur: async authentication returning
 * AuthResponseDto, a password transform and check, and synchronous save, listing, session-data and
 * password-saving calls, plus two calls that take an email string.
 */
using System;
using Serilog;
using System.Security.Cryptography;
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.DTO;
using Jalvoto.Glam.Models.Enums;

namespace Jalvoto.Glam.Mobile.Core.Services.Manager.Implementations;

internal interface IUtilisateurManager
{
    /// <summary>
    /// organismeId is nullable, so callers may authenticate while passing null for it.
    /// </summary>
    Task<AuthResponseDto> Authentifier(string sEmail, string sMotDePasse, Guid? organismeId);
    string CryptPassword(string sMotDePasse);

    /// <summary>
    /// Takes the plain password and the stored password strings and returns a bool.
    /// </summary>
    bool DeCryptPassword(string sMotDePasse, string sMotDePasseCrypte);

    void Enregistrer(Utilisateur oUtilisateur);
    void EnvoyerActivationCompte(string email);
    void EnvoyerMotDePasse(string email);

    void GetContactCompleted();

    /// <summary>
    /// Both filters after the name string are nullable, so either one may be passed as null.
    /// </summary>
    List<Utilisateur> GetList(string critereNom, Guid? OrganismeID, eProfilUtilisateur? critereProfil);

    void SauvegarderNouveauMotDePasse(string sEmail, string sMotDePasse);

    void SauvegarderNouveauMotDePasseSuite(string sMotDePasse, Utilisateur util);

    void EnregistrerDonneesUtilisateurSession(Utilisateur oUser);
}
